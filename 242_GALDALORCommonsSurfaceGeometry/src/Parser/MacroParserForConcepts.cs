/*
 * Turns the parsed statements of a geometry macro into concept objects in CurrentGeometry, and
 * then builds their geometry. InitializeObjectsFromDefinitions walks each definition's statements
 * and sends every block, chosen by the command of its first token, to an Initialize method. These
 * methods create curve, point, plane, surface, cylinder, facet, connection, surface-object and
 * room concepts, or stubs that stay outside the model. BuildGeometryFromDefinitions must run
 * afterwards, because it finds those concepts by name. It builds them level by level in parallel,
 * trims and snaps curve end points, and rebuilds. When rooms are included, it also turns room
 * topology into surface objects with limits through a shared CompartmentSurfacesHelper.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ActiproSoftware.Windows.Extensions;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using SurfaceGeometryConcepts;

#endregion

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    /// <summary>
    /// Parser for parsing script type macro files, decribing geometry. The result of the parsing is a SurfaceConcepts Model object.
    /// </summary>
    public class MacroParserForConcepts : MacroParserBase
    {
        #region Public Properties

        /// <summary>
        /// The current geometry part, the result of the parsing.
        /// </summary>
        public GeometryPartConcept CurrentGeometry
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="part">
        /// The result geometry part in the model.
        /// </param>
        /// <param name="macro">
        /// The macro text to be parsed.
        /// </param>
        public MacroParserForConcepts(GeometryPartConcept part, string macro)
        {
            // The part must be a GeometryPartConceptModel whenever the base parser has set a curve
            // spline type, because InitializeObjectsFromDefinitions casts it to that type to store
            // the default.
            this.CurrentGeometry = part;
            this.Text = macro;
        }

        /// <summary>
        /// Leaves CurrentGeometry null, so a part has to be assigned before any parsing or building
        /// step runs; each of them dereferences CurrentGeometry without a null check.
        /// </summary>
        public MacroParserForConcepts()
        {
            this.CurrentGeometry = null;
        }

        #endregion
        #region Protected Methods and Functions

        /// <summary>
        /// Do nothing.
        /// </summary>
        protected override void PrepareForParsing()
        {
        }

        #region InitializeObjectsFromStatements
        /// <summary>
        /// Initialize concepts from definitions.
        /// </summary>
        /// <param name="doCreateConcepts">
        /// Array indicating for which concept types the concept should be 
        /// conceted into the model. The rest will be stubs.
        /// </param>
        protected override void InitializeObjectsFromDefinitions(bool doCreateConcepts)
        {
            // A spline type read by the base parser becomes the model-wide default.
            // InitializeCurve falls back to this default for curves whose definition has no spline
            // type and whose projection is not YZ.
            if (this._curveSplineType != EnumSplineType.Undefined)
            {
                ((GeometryPartConceptModel) this.CurrentGeometry).SplineTypeDefault = this._curveSplineType;
            }
            // Each Initialize method returns the last statement of its block that it consumed. The
            // GetNextStatement call at the bottom of the loop then resumes after the whole block,
            // so sub-statements such as projections, limits or Out lines are not dispatched again
            // as top-level commands.
            foreach (var definition in Definitions)
            {
                var statement = GetNextStatement(definition, null);
                while (statement != null)
                {
                    // Empty statements are stepped over here because the lookup of Tokens[0] below
                    // would throw on them.
                    if (statement.Tokens.Count == 0)
                    {
                        statement = GetNextStatement(definition, statement);
                        continue;
                    }
                    var token = statement.Tokens[0];
                    // A statement whose first token carries no command, or whose command is not
                    // listed in the switch, is skipped one statement at a time.
                    if (token.CommandType != null)
                    {
                        switch (token.CommandType.Type)
                        {
                            // doCreateConcepts decides only for curves whether the concept is
                            // added to the model or kept as a detached stub; the other Initialize
                            // methods read ParserOptions instead.
                            case EnumCommandType.Curve:
                                statement = this.InitializeCurve(definition, statement, false, doCreateConcepts);
                                break;
                            // Tangent functions go through the curve path with the flag set, which
                            // logs a warning and creates no concept at all.
                            case EnumCommandType.TangentFunction:
                                statement = this.InitializeCurve(definition, statement, true, doCreateConcepts);
                                break;
                            case EnumCommandType.Point:
                                statement = this.InitializePoint(definition, statement);
                                break;
                            case EnumCommandType.Plane:
                                statement = this.InitializePlane(definition, statement);
                                break;
                            case EnumCommandType.Surface:
                                statement = this.InitializeSurface(definition, statement);
                                break;
                            case EnumCommandType.Cylinder:
                                statement = this.InitializeCylinder(definition, statement);
                                break;
                            case EnumCommandType.FacetSurface:
                                statement = this.InitializeFacetSurface(definition, statement);
                                break;
                            case EnumCommandType.CNS:
                                statement = this.InitializeConnectionSurface(definition, statement);
                                break;
                            case EnumCommandType.SurfaceObject:
                                statement = this.InitializeSurfaceObject(definition, statement);
                                break;
                            case EnumCommandType.Room:
                                statement = this.InitializeRoom(definition, statement);
                                break;
                            default:
                                break;
                        }
                    }
                    statement = GetNextStatement(definition, statement);
                }
            }
        }
        #endregion
        /// <summary>
        /// Initialize the geometry objects from the definitions.
        /// </summary>
        protected override void BuildGeometryFromDefinitions()
        {
            // Duplicates are judged on the pair of name and definition type. Surfaces, curves and
            // points are later looked up by name with FirstOrDefault, so a second definition with
            // the same name would never be reached. The comparison uses ordinal ==, so names that
            // differ only in case pass this check, yet the Find methods match them
            // case-insensitively.
            if (!AllUniqueDefinitions())
            {
                throw new NotSupportedException("Error: Soldemex macro file contains duplicate entities. Import aborted.");
            }

            // Outer shell surface should not be removed from model curve sorting
            for (int i = 0; i < this.CurrentGeometry.Surfaces.Count; ++i)
            {
                var surface = CurrentGeometry.Surfaces[i];
                // The first two tests are case-sensitive substring checks, while the prefix test
                // ignores case. For example, "S1_DECK" and "MAINHULL" are marked as outer shell,
                // but "Hull2" matches none of the three tests.
                if (surface.Name.Contains("HULL") || surface.Name.Contains("hull") || surface.Name.StartsWith("s1", StringComparison.OrdinalIgnoreCase))
                {
                    surface.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
                }
            }

            // Building definitions based on order. Curves has Level 0, surfaces has level 1 etc ...
            // Utilize a for loop to build level by level (one definition can reference the lower levels only .. In parallel process ... to boost up performance
            BuildDefinitionGeometries(this.LevelledDefinitionList);
            // The part returned by this first rebuild is the one used further down for room limit
            // intersections.
            GeometryPart geometryPart = this.CurrentGeometry.RebuildGeometryPart();
            // PostProcessGeometry returns true on every path, so the second pass always runs. It
            // lets surfaces pick up curve points that were removed or added during
            // post-processing, with implicit curve intersections recomputed first.
            if (this.PostProcessGeometry())
            {
                BuildDefinitionGeometries(this.LevelledDefinitionList, true);
                this.CurrentGeometry.RebuildGeometryPart();
            }

            // Without rooms, topology is never generated. Temporary cells created by Reflect,
            // Symmetric, Reduct and Add statements are dropped, and the method returns early.
            if (!ParserOptions.IncludeRooms)
            {
                // Room as surface is still kept and is part of surface distribution calculation. Rebuild using surface distribution seems hard to manage.
                this.CurrentGeometry.Cells.RemoveAll(c => c.Room.IsTemporary);

                // Remove surfaces created due to CURV/POINT/ voids
                this.CurrentGeometry.GetGeometryPart().RemoveTemporaryRooms();
                return;
            }

            // The intersections have to be initialized before they are created, and both steps run
            // before any room generates its geometry below.
            geometryPart.InitializeRoomLimitIntersections();
            geometryPart.CreateRoomLimitIntersections();

            //Generate the elementary geometry of rooms so their limit is known as Rooms are not updated with surfaces inside model. Elementary geometry must exist for cell topology intersection to work
            foreach (var cell in this.CurrentGeometry.Cells)
            {
                // Every room needs its elementary geometry before any room's topology is
                // generated, because the topology step intersects rooms with each other.
                cell.Room.GenerateElementaryGeometry();
            }

            //Generate the topology first so rooms are assigned correctly with the surfaces ..
            List<Room> allRooms = new List<Room>();
            // Topology is generated room by room, and the rooms are collected in cell order for
            // the topology service call below.
            foreach (var cell in this.CurrentGeometry.Cells)
            {
                cell.Room.GenerateTopology();
                allRooms.Add(cell.Room);
            }
            //Delete surfaces ...
            this.CurrentGeometry.GetGeometryPart().CreateEmptyRoomTopology();

            // The helper collects, for each topology surface name, links holding boundary edges
            // and comma-separated limit strings. The three methods called from
            // CreateSurfacesFromCellTopology read and rewrite this same helper.
            CompartmentSurfacesHelper surfaceHelper = new CompartmentSurfacesHelper();
            GeometryAsyncService.CreateTopologyFromRooms(allRooms, (GALDALOR.Commons.RefGeometry.RefCellTopology)this.CurrentGeometry.GetRoomArrangement(), surfaceHelper);
            this.CreateSurfacesFromCellTopology(surfaceHelper);

            // The loop runs backwards so that RemoveAt does not shift unvisited cells into an
            // index that was already checked.
            for (int i = this.CurrentGeometry.Cells.Count - 1; i >= 0; --i)
            {
                if( this.CurrentGeometry.Cells[i].Room.IsTemporary)
                    this.CurrentGeometry.Cells.RemoveAt(i);
            }

            // Remove surfaces created due to CURV/POINT/ voids
            this.CurrentGeometry.GetGeometryPart().RemoveTemporaryRooms();
        }

        /// <summary>
        /// Makes sure all definitions are unique to ensure method GetNextStatement
        /// </summary>
        /// <returns>true when all are unique</returns>
        private bool AllUniqueDefinitions()
        {
            // A pairwise comparison over all definitions with O(n²) cost. It returns false on the
            // first pair that shares both name and definition type.
            for (var i = 0; i < this.Definitions.Count; i++)
            {
                for (var j = i + 1; j < this.Definitions.Count; j++)
                {
                    if (Definitions[i].Name == Definitions[j].Name
                        && Definitions[i].DefinitionType == Definitions[j].DefinitionType)
                        return false;
                }
            }
            return true;
        }

        #region BuildGeometryObjects
        /// <summary>
        /// Build the level by level based on definition groups
        /// Additional help: For something like SURV 1 ... !V1 !V2 which intersect with different geometry object on his tokens (V1 -> Hull + Z=15 V2 -> Hull + X=22), the first geometry will be not to correct definetively
        /// By segregating it in to two loops, all geometries will be build as first step. This will allow ... intersections to be adjusted ... in the second step
        /// </summary>
        /// <param name="definitionsGroupByLevel">The Definitions grouped by their level</param>
        /// <param name="isInPostProcess"></param>
        private void BuildDefinitionGeometries(List<List<Definition>> definitionsGroupByLevel, bool isInPostProcess = false)
        {
            // Levels run strictly in list order, and within a level the definitions build in
            // parallel. Parallel.ForEach returns only when every item of the level is done, so a
            // definition may depend on lower levels but not on others in its own level.
            foreach (var levelDefinitions in definitionsGroupByLevel)
            {
                Parallel.ForEach(levelDefinitions, new SurfaceGeometryParallelOptions(), (def) =>
                {
                    // Do not recall existing surfaces
                    if (def.DefinitionType == EnumDefinitionType.Surface && this.FindSurface(def.Name) is SurfaceConcept)
                    {
                        return;
                    }
                    if (def.DefinitionType == EnumDefinitionType.SurfaceObject)
                    {
                        return;
                    }
                    
                    // A definition without statements, or whose first token is not a command, is
                    // not built.
                    var statement = this.GetNextStatement(def, null);
                    if (statement == null)
                    {
                        return;
                    }
                    var token = statement.Tokens.FirstOrDefault();
                    if (token?.CommandType != null)
                    {
                        this.BuildGeometryObject(def);
                    }
                });
            }

            // Before building surfaces, update surface curve intersection settings
            if (isInPostProcess)
            {
                foreach (SurfaceConcept surface in this.CurrentGeometry.Surfaces.OfType<SurfaceConcept>())
                {
                    (surface.Definition as ThroughCurvesSurfaceDefinition)?.FindImplicitCurveIntersections();
                }

            }

            // The second sweep builds only model surfaces of type SurfaceConcept and model surface
            // objects of type SurfaceObjectConcept, again level by level. Surface objects parsed
            // as stubs are not in the model, so FindSurface misses them and they are never built.
            foreach (var levelDefinitions in definitionsGroupByLevel)
            {
                Parallel.ForEach(levelDefinitions, new SurfaceGeometryParallelOptions(), (def) =>
                {
                    // Do not recall existing surfaces
                    if (def.DefinitionType == EnumDefinitionType.Surface && FindSurface(def.Name) is SurfaceConcept)
                    {
                        var statement = GetNextStatement(def, null);
                        if (statement == null)
                        {
                            return;
                        }
                        var token = statement.Tokens.FirstOrDefault();
                        if (token?.CommandType != null)
                        {
                            this.BuildGeometryObject(def);
                        }
                    }
                    if (def.DefinitionType == EnumDefinitionType.SurfaceObject && FindSurface(def.Name) is SurfaceObjectConcept)
                    {
                        var statement = GetNextStatement(def, null);
                        if (statement == null)
                        {
                            return;
                        }
                        var token = statement.Tokens.FirstOrDefault();
                        if (token?.CommandType != null)
                        {
                            this.BuildGeometryObject(def);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Post process geometry curves
        /// </summary>
        /// <returns></returns>
        private bool PostProcessGeometry()
        {
            //Hide curves not belonging to any surface
            HashSet<CurveConcept> curvesInSurfaces = new HashSet<CurveConcept>();
            // Collects every curve that some through-curve surface uses. Each reference is cast
            // directly to CurveConcept.
            foreach (var surface in this.CurrentGeometry.Surfaces.OfType<SurfaceConcept>())
            {
                ThroughCurvesSurfaceDefinition throughCurve = surface.Definition as ThroughCurvesSurfaceDefinition;
                if( throughCurve != null )
                { 
                    foreach (var curveRef in throughCurve.Curves)
                    {
                        curvesInSurfaces.Add((CurveConcept)curveRef);
                    }
                }
            }

            // Curves used by no surface stay in the model but are hidden from graphics.
            foreach (var curve in this.CurrentGeometry.Curves)
            {
                if (!curvesInSurfaces.Contains(curve))
                    curve.IncludeInGraphics = false;
            }


            // A curve needs at least three plane points, so that dropping both the first and the
            // last point still leaves one in between.
            foreach( var curve in this.CurrentGeometry.Curves )
            {
                if (curve.CurvePlanePoints.Count >= 3)
                {
                    var firstPoint = curve.CurvePlanePoints[0];
                    var secondPoint = curve.CurvePlanePoints[1];
                    var lastPoint = curve.CurvePlanePoints[curve.CurvePlanePoints.Count - 1];
                    var secondLastPoint = curve.CurvePlanePoints[curve.CurvePlanePoints.Count - 2];

                    // The second point carries IsOnPlaneBoundary when it was defined by a curve
                    // whose side code is Plane (set in ParsePointDefinitionFromToken). Example:
                    // for points [A on curve C2, B on a boundary curve, …], if neither this curve
                    // nor C2 has a side code and the first edge is not a border edge, A is removed
                    // and the curve starts at B.
                    if( secondPoint.Definition.IsOnPlaneBoundary && curve.SideCode == EnumSideCode.Undefined )
                    {
                        // When no surface references the curve, the lookup gives null, the
                        // essential check returns false, and the point may be removed.
                        if( !IsFirstEdgeOnCurveEssentialToSurfaceTopology(curve, this.FindSurfaceReferencingCurve(curve)?.Surface) )
                        {
                            if (firstPoint.Definition is CurvePointDefinition definition && definition.Curve.Value.SideCode == EnumSideCode.Undefined) // Remove these if the curve is not boundary curve ..
                            {
                                curve.CurvePlanePoints.Remove(firstPoint);
                            }
                        }
                    }
                    
                    // This mirrors the start-of-curve rule for the end: the second-to-last point
                    // on a boundary allows the last point to be removed.
                    if (secondLastPoint.Definition.IsOnPlaneBoundary && curve.SideCode == EnumSideCode.Undefined)
                    {
                        if (!IsLastEdgeOnCurveEssentialToSurfaceTopology(curve, this.FindSurfaceReferencingCurve(curve)?.Surface))
                        {
                            if (lastPoint.Definition is CurvePointDefinition definition && definition.Curve.Value.SideCode == EnumSideCode.Undefined) // Remove these if the curve is not boundary curve ..
                            {
                                curve.CurvePlanePoints.Remove(lastPoint);
                            }
                        }
                    }
                }
            }

            //Remove plane objects which are not used as location plane by any curve.
            if (!ParserOptions.IncludeRooms)
            {
                // ToList takes a snapshot, so removing planes from Surfaces inside the loop does
                // not break the enumeration. A plane stays when at least one curve uses it as its
                // general location plane.
                foreach (SurfaceConceptBase surf in this.CurrentGeometry.Surfaces.ToList())
                {
                    if (surf is PlaneObjectConcept
                        && this.CurrentGeometry.Curves.All(c => c.GeneralLocationPlane.Value != surf))
                    {
                        this.CurrentGeometry.Surfaces.Remove(surf);
                    }
                }
            }
            
            // For every curve reference with at least two points, an end point is treated as
            // unconnected when it has no vertex reference, or when its vertex has at most one
            // tolerant reference. Only such end points are snapped.
            foreach (var surface in CurrentGeometry.GetDescendantsOfTypeSurface())
            {
                foreach (CurveReference curveRef in surface.Surface.CurveReferences)
                {
                    if (curveRef.Curve.CurvePoints.Count >= 2)
                    {
                        var firstCurvePoint = curveRef.Curve.CurvePoints[0];
                        var lastCurvePoint = curveRef.Curve.CurvePoints[curveRef.Curve.CurvePoints.Count - 1];
                        VertexReference firstVertRef = curveRef.GetVertexReference(firstCurvePoint);
                        VertexReference lastVertRef = curveRef.GetVertexReference(lastCurvePoint);

                        if (firstVertRef == null || firstVertRef.Vertex.GetTolerantVertexReferences().Count <= 1)
                        {
                            PostProcessCurveEndPoint(surface, curveRef, firstCurvePoint);
                        }
                        if (lastVertRef == null || lastVertRef.Vertex.GetTolerantVertexReferences().Count <= 1)
                        {
                            PostProcessCurveEndPoint(surface, curveRef, lastCurvePoint);
                        }
                    }
                }
            }

            // Always true, so the caller always runs the second build pass.
            return true;
        }

        /// <summary>
        /// An edge with exactly one face is a border of the surface, and dropping the curve's first
        /// point would change the outline. A null surface, a curve the surface does not reference,
        /// or a reference without edges all give false.
        /// </summary>
        private static bool IsFirstEdgeOnCurveEssentialToSurfaceTopology(CurveConcept curve, Surface surface)
        {
            var curveRef = surface?.CurveReferences.FirstOrDefault(c => c.Curve == curve.Curve);
            if (curveRef == null) { return false; }
            return curveRef.Edges.FirstOrDefault()?.NumberOfFaces == 1;
        }

        /// <summary>
        /// The same test as the first-edge check, applied to the last edge of the curve reference.
        /// </summary>
        private static bool IsLastEdgeOnCurveEssentialToSurfaceTopology(CurveConcept curve, Surface surface)
        {
            var curveRef = surface?.CurveReferences.FirstOrDefault(c => c.Curve == curve.Curve);
            if (curveRef == null) { return false; }
            return curveRef.Edges.LastOrDefault()?.NumberOfFaces == 1;
        }

        /// <summary>
        /// Returns the first through-curve SurfaceConcept, in Surfaces order, whose definition
        /// lists the curve, or null. When several surfaces share the curve, only the first one
        /// counts.
        /// </summary>
        private SurfaceConcept FindSurfaceReferencingCurve(CurveConcept curve)
        {
            foreach (SurfaceConcept surface in this.CurrentGeometry.Surfaces.OfType<SurfaceConcept>())
            {
                if (surface.Definition is ThroughCurvesSurfaceDefinition definition)
                {
                    if (definition.Curves.Any(c => c.Value == curve)) { return surface; }
                }
            }
            return null;
        }

        /// <summary>
        /// Post process curve end points
        /// </summary>
        /// <param name="surface">Target surface.</param>
        /// <param name="curveRef">Target curve reference.</param>
        /// <param name="curvePoint">Target curve point.</param>
        private static bool PostProcessCurveEndPoint(ISurfaceConcept surface, CurveReference curveRef, CurvePoint curvePoint)
        {
            //Problem: Some of the curves are not connected together and may have overlaps
            // When these overlaps are an issue with intersection with other curves .. try to adjust this ...
            bool bRes = false;
            
            // Only through-curve SurfaceConcepts are handled; any other surface type returns false
            // without changes.
            SurfaceConcept surfaceConcept = surface as SurfaceConcept;
            if( surfaceConcept == null )
                return false;
            ThroughCurvesSurfaceDefinition throughCurveDef = surfaceConcept.Definition as ThroughCurvesSurfaceDefinition;
            if( throughCurveDef != null )
            {
                double u = 0;
                double cu = 0;
                int pointIndexOnCurve = 0;
                int segmentIndex = 0;
                bool bIn = false;
                // Every other curve of the same surface is tested against the loose end point.
                // bRes becomes true if at least one of them is adjusted.
                foreach (var curveDef in throughCurveDef.Curves)
                {
                    if (curveDef.Value.Curve != curveRef.Curve)
                    {
                        // The search uses the larger snap tolerance but a hit is accepted only
                        // within Tolerance.SnapSoldemex of the end point.
                        Point3D nearestPt = curveDef.Value.Curve.NearestPointOnCurve(curvePoint.Point3D, Tolerance.Snap, out u); //Tolerance snap is too high ..
                        if (nearestPt.DistanceTo(curvePoint.Point3D) < Tolerance.SnapSoldemex)
                        {
                            CurvePoint newPt = new CurvePoint(nearestPt);
                            // Confirms that the nearest point lies on the other curve and gives
                            // its parameter cu and segment. FindNextPointIndexAtPoint turns these
                            // into the index of the existing point that follows that parameter.
                            if (curveDef.Value.Curve.ICurvePointOnCurve(newPt, out cu, out pointIndexOnCurve, out segmentIndex, Tolerance.Snap))
                            {
                                int pointIndex = curveDef.Value.Curve.FindNextPointIndexAtPoint(segmentIndex, cu);
                                // Only when the loose curve is a boundary type (Plane, KnuckleLine
                                // or KnuckleLineFreeIn) does the other curve get a new point at
                                // the exact end-point location, so it passes through the boundary
                                // curve's end.
                                if (curveRef.Curve.SideCode == EnumSideCode.Plane || curveRef.Curve.SideCode == EnumSideCode.KnuckleLine
                                    || curveRef.Curve.SideCode == EnumSideCode.KnuckleLineFreeIn)
                                {
                                    // The new point's free side faces the nearer end of the other
                                    // curve. Example: with 10 points (last index 9) and pointIndex
                                    // 7, pointsAfterIndex is 2 < 7, so the out angle is freed.
                                    // With pointIndex 2, pointsAfterIndex is 7, so the in angle is
                                    // freed.
                                    int pointsAfterIndex = curveDef.Value.Curve.CurvePoints.Count - 1 - pointIndex;
                                    // Needs to be converted to geometry point
                                    int index = curveDef.Value.DetectIndexFromGeometryCurveIndex(pointIndex, out bIn);
                                    CurvePointConcept cpc = curveDef.Value.CreateCurvePointConcept(index, curvePoint.Point3D.X, curvePoint.Point3D.Y, curvePoint.Point3D.Z);
                                    if (pointsAfterIndex < pointIndex)
                                        cpc.AngleOutCode = EnumAngleCode.Free;
                                    else
                                        cpc.AngleInCode = EnumAngleCode.Free;

                                    // Each adjustment is logged as a warning that names the
                                    // adjusted curve and the snapped coordinates.
                                    LogService.Warning(Constants.LogServiceImportCategory, "Curve " + curveDef.Value.Curve.Name + " , has been adjusted to hit boundary curve at : " + curvePoint.Point3D.X.ToString() + ", " + curvePoint.Point3D.Y.ToString() + ", " + curvePoint.Point3D.Z.ToString());
                                    bRes = true;
                                }
                            }
                        }
                    }
                }
            }
            return bRes;
        }
        #endregion

        /// <summary>
        /// True when the dictionary holds the restriction plane as a key and one of its values lies
        /// strictly within ±Tolerance.Snap of value. Example: with 15.0 stored under a plane, a
        /// query for 15.0 plus half the snap tolerance returns true, so that limit is not extended
        /// again.
        /// </summary>
        private static bool LimitExistsInDictionary(EnumIntersectPlane restriction, double value, Dictionary<EnumIntersectPlane, List<double>> limitDict)
        {
            return limitDict.Count(f => f.Key == restriction && f.Value.Exists(v => v < value + Tolerance.Snap && v > value - Tolerance.Snap)) > 0;
        }

        /// <summary>
        /// For every topology surface except outer shells, the edges of each link are turned into
        /// curves. The link is flagged IsConcave when those curves intersect concavely. limitDict
        /// keeps each restriction plane position from being extended twice within one surface, and
        /// extendedCurves reuses one copy per model curve.
        /// </summary>
        private void IdentifySurfacesWithConcaveBoundary(CompartmentSurfacesHelper surfaceHelper)
        {
            foreach (var surfaceNameToRestriction in surfaceHelper.GetDictionary())
            {
                var surf = this.CurrentGeometry.FindSurfaceConcept(surfaceNameToRestriction.Key) as SurfaceConceptBase;
                if (surf?.IsOuterShell() == true)
                {
                    continue;
                }

                Dictionary<EnumIntersectPlane, List<double>> limitDict = new Dictionary<EnumIntersectPlane, List<double>>();
                Dictionary<Curve, Curve> extendedCurves = new Dictionary<Curve, Curve>();
                foreach (var linkIdToLimit in surfaceNameToRestriction.Value)
                {
                    var curves = new List<Curve>();
                    var links = linkIdToLimit.Value;

                    foreach (var edges in links.edges)
                    {
                        Curve aCurve = null;
                        // Nothing in model tree. 
                        if (edges.curveIds[0] == -1)
                        {
                            string limitPlaneName = null;
                            string limitName = null;
                            EnumIntersectPlane limitAxis = EnumIntersectPlane.Undefined;
                            GeometryRestrictions restriction = default(GeometryRestrictions);
                            int restActive = 0;
                            // Only limitName from the parsed limit string of the edge's first
                            // surface is used here; it names the room limit whose plane and
                            // position are looked up next.
                            CompartmentSurfacesHelper.GetLimitAttribs(edges.surfaces[0], out limitPlaneName, out limitName, out restriction, out limitAxis, out restActive);
                            EnumIntersectPlane restrictionPlane = GetRestrictionPlaneValuesFromRoomTopologySurface(limitName, out double? position);
                            if (position.HasValue)
                            {
                                // Only the first edge on a given plane position, within snap
                                // tolerance, produces a curve. Later edges at that position leave
                                // aCurve null and add nothing to the list.
                                if (!LimitExistsInDictionary(restrictionPlane, position.Value, limitDict))
                                {
                                    aCurve = new Curve()
                                    {
                                        ProjectionPlane = EnumProjection.YZ, // Setting projection to proper plane (e.g. STR and so on...) will give problems during intersection calculation
                                        CurvePlane = EnumProjection.YZ,
                                        DoSortCurvePoints = false,
                                        SideCode = EnumSideCode.MainFrame
                                    };

                                    // The curve is built without point sorting and in the YZ
                                    // projection, so the two points keep their edge order.
                                    aCurve.AddCurvePoint(new CurvePoint((Point3D)edges.StartPoint));
                                    aCurve.AddCurvePoint(new CurvePoint((Point3D)edges.EndPoint));

                                    if (!limitDict.ContainsKey(restrictionPlane))
                                    {
                                        limitDict.Add(restrictionPlane, new List<double>());
                                    }
                                    limitDict[restrictionPlane].Add(position.Value);

                                    //Extend the Boundary curves to be outside of those boundaries ...
                                    var movement1 = (Vector3D)(aCurve.GetDirectionVector(aCurve.CurvePoints[0].Point3D) * 1000);
                                    var movement2 = (Vector3D)(aCurve.GetDirectionVector(aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D) * 1000);

                                    var prependCurvePoint = new Point3D(aCurve.CurvePoints[0].Point3D.X - movement1.X, aCurve.CurvePoints[0].Point3D.Y - movement1.Y, aCurve.CurvePoints[0].Point3D.Z - movement1.Z);
                                    // The prepended point is computed before insertion, and the
                                    // appended point is read after it, from the unchanged last
                                    // point.
                                    aCurve.InsertCurvePoint(0, new CurvePoint(prependCurvePoint));
                                    var appendCurvePoint = new Point3D(aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D.X + movement2.X, aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D.Y + movement2.Y, aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D.Z + movement2.Z);
                                    aCurve.AddCurvePoint(new CurvePoint(appendCurvePoint));
                                    // Segments are created only after all four points are in
                                    // place, so the intersection test sees the extended curve.
                                    aCurve.CreateCurveSegments();
                                }
                            }
                            else
                            {
                                // Without a limit position, the synthesized curve keeps just the
                                // edge's two points and is not extended.
                                aCurve = new Curve()
                                {
                                    ProjectionPlane = EnumProjection.YZ, // Setting projection to proper plane (e.g. STR and so on...) will give problems during intersection calculation
                                    CurvePlane = EnumProjection.YZ,
                                    DoSortCurvePoints = false,
                                    SideCode = EnumSideCode.MainFrame
                                };

                                aCurve.AddCurvePoint(new CurvePoint((Point3D)edges.StartPoint));
                                aCurve.AddCurvePoint(new CurvePoint((Point3D)edges.EndPoint));
                                aCurve.CreateCurveSegments();
                            }
                        }
                        else // positive value referes to the curve in model tree
                        {                                           
                            // A positive id indexes surfaceHelper.allCurves. Only the first edge
                            // of a surface that uses a model curve copies it. Later edges reuse
                            // the cached copy, and the Contains check below keeps it from being
                            // listed twice.
                            var curve = surfaceHelper.allCurves[edges.curveIds[0]];
                            if (!extendedCurves.ContainsKey(curve.Curve))
                            {
                                string limitName = null, limitPlaneName = null;
                                EnumIntersectPlane limitPlaneAxis = EnumIntersectPlane.Undefined;
                                GeometryRestrictions implicitLimitRestriction = default(GeometryRestrictions);
                                int implicitRestrictionActive = 0;
                                CompartmentSurfacesHelper.GetLimitAttribs(edges.surfaces[0], out limitPlaneName, out limitName, out implicitLimitRestriction, out limitPlaneAxis, out implicitRestrictionActive);
                                EnumIntersectPlane implicitlimitRestrictionPlane = GetRestrictionPlaneValuesFromRoomTopologySurface(limitName, out double? position);
                                if (position.HasValue)
                                {
                                    if (!LimitExistsInDictionary(implicitlimitRestrictionPlane, position.Value, limitDict))
                                    {
                                        // The model curve is copied so that extending it never
                                        // alters the curve in the model.
                                        aCurve = curve.Curve.CreateCopy();
                                        if (!limitDict.ContainsKey(implicitlimitRestrictionPlane))
                                        {
                                            limitDict.Add(implicitlimitRestrictionPlane, new List<double>());
                                        }
                                        limitDict[implicitlimitRestrictionPlane].Add(position.Value);
                                        //Extend the Boundary curves to be outside of those boundaries ...
                                        var movement1 = (Vector3D)(aCurve.GetDirectionVector(aCurve.CurvePoints[0].Point3D) * 1000);
                                        var movement2 = (Vector3D)(aCurve.GetDirectionVector(aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D) * 1000);

                                        var prependCurvePoint = new Point3D(aCurve.CurvePoints[0].Point3D.X - movement1.X, aCurve.CurvePoints[0].Point3D.Y - movement1.Y, aCurve.CurvePoints[0].Point3D.Z - movement1.Z);
                                        aCurve.InsertCurvePoint(0, new CurvePoint(prependCurvePoint));
                                        var appendCurvePoint = new Point3D(aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D.X + movement2.X, aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D.Y + movement2.Y, aCurve.CurvePoints[aCurve.CurvePoints.Count - 1].Point3D.Z + movement2.Z);
                                        aCurve.AddCurvePoint(new CurvePoint(appendCurvePoint));
                                        aCurve.CreateCurveSegments();
                                        // The cache entry is written only when the copy was made;
                                        // an edge skipped because its limit position was already
                                        // present caches nothing.
                                        extendedCurves.Add(curve.Curve, aCurve);
                                    }
                                }
                                else
                                {
                                    // Without a position, the copy is cached unextended.
                                    aCurve = curve.Curve.CreateCopy();
                                    extendedCurves.Add(curve.Curve, aCurve);
                                }
                            }
                            else
                            {
                                aCurve = extendedCurves[curve.Curve];
                            }
                        }
                        
                        // Curves are compared by reference, so the same cached copy is listed
                        // once, even if several edges map to it.
                        if (aCurve != null && !curves.Contains(aCurve))
                        {
                            curves.Add(aCurve);
                        }
                    }

                    // A throwaway GeometryPart is used only to evaluate
                    // CurvesIntersectionsAreConcave. Its result decides whether the link becomes a
                    // through-curve surface or a surface object later on.
                    GeometryPart dummyPart = new GeometryPart();
                    if( dummyPart.CurvesIntersectionsAreConcave(curves) )
                    {
                        links.IsConcave = true;
                    }
                }
            }
        }

        private void CreateSurfacesFromCellTopology(CompartmentSurfacesHelper surfaceHelper)
        {
            // Concavity must be known first, because
            // CreateSurfaceConceptsIfMissingFromCellTopology and the loop below both branch on
            // IsConcave.
            this.IdentifySurfacesWithConcaveBoundary(surfaceHelper);
            this.CreateSurfaceConceptsIfMissingFromCellTopology(surfaceHelper);

            foreach (var surfaceNameToRestriction in surfaceHelper.GetDictionary())
            {
                var surfaceName = surfaceNameToRestriction.Key;

                // Keys renamed to "<name>_<linkId>" are cut back at the last underscore when it is
                // not the first character. "DECK_0" becomes "DECK", but a name that already
                // contains an underscore, such as "EH_8", also becomes "EH".
                var idx = surfaceName.LastIndexOf('_');
                if (idx > 0)
                    surfaceName = surfaceName.Substring(0, idx);

                foreach (var linkIdToLimit in surfaceNameToRestriction.Value)
                {
                    var links = linkIdToLimit.Value;
                    // Concave links were already turned into through-curve surfaces, so only
                    // convex links become limited surface objects.
                    if (!links.IsConcave)
                    {
                        var restrictionPlane = EnumIntersectPlane.Undefined;
                        if (links.limits.Count > 0)
                        {
                            // A first entry of the form "mirror,name" names the surface whose room
                            // limit gives the main restriction plane. Any other first entry falls
                            // back to this surface's own name.
                            var firstLinkRestriction = links.limits[0];
                            var split = firstLinkRestriction.Split(new[] { ',' });
                            if (split.Length == 2)
                            {
                                restrictionPlane = GetRestrictionPlaneFromRoomTopologySurface(split[1]);
                            }
                            else
                            {
                                restrictionPlane = GetRestrictionPlaneFromRoomTopologySurface(surfaceName);
                            }
                        }

                        var surf = this.CurrentGeometry.FindSurfaceConcept(surfaceName) as SurfaceConceptBase;
                        // Outer shells get no surface object, even when topology lists limits for
                        // them.
                        if (surf != null && !surf.IsOuterShell())
                        {
                            // Each convex link of a model surface produces a new surface object
                            // named after the surface plus "SO". The surface is its owner, and its
                            // limits come from the five-field limit strings.
                            var surfaceObject = this.CurrentGeometry.CreateSurfaceObjectConcept(surf.Name + "SO");
                            var throughLimitsObjDef = new OwnerLimitsSurfaceObjectDefinition();
                            surfaceObject.Definition = throughLimitsObjDef;

                            throughLimitsObjDef.Owner = surf;

                            var limitNameToLinkRestriction = new Dictionary<string, List<LimitRestriction>>();
                            foreach (var limitInfo in links.limits)
                            {
                                // A five-field string holds plane name, limit surface name,
                                // restriction code, axis code and priority. int.Parse throws
                                // FormatException if either code is not an integer.
                                var split = limitInfo.Split(new[] { ',' });
                                if (split.Length == 5)
                                {
                                    // skip the internal priority attribute
                                    var term = split[1];
                                    var restriction = int.Parse(split[2]);
                                    var limitAxis = (EnumIntersectPlane)int.Parse(split[3]);

                                    var lr = new LimitRestriction((GeometryRestrictions)restriction, limitAxis);

                                    // Restrictions are grouped per limit name, so that several
                                    // restrictions against one surface can be merged into one
                                    // limit.
                                    if (!limitNameToLinkRestriction.ContainsKey(term))
                                    {
                                        limitNameToLinkRestriction.Add(term, new List<LimitRestriction>() { lr });
                                    }
                                    else
                                    {
                                        limitNameToLinkRestriction[term].Add(lr);
                                    }
                                }
                            }

                            foreach (var limitNames in limitNameToLinkRestriction)
                            {
                                var name = limitNames.Key;
                                // The limit name has its "_<linkId>" suffix removed in the same
                                // way as the surface name above.
                                var idx2 = name.LastIndexOf('_');
                                if (idx2 > 0)
                                    name = name.Substring(0, idx2);

                                var limitSurface = this.CurrentGeometry.FindSurfaceConcept(name) as SurfaceConceptBase;
                                if (limitSurface != null)
                                {
                                    SurfaceLimitConcept limitObj = null;
                                    // With one restriction, the limit is created directly. With
                                    // several, those outside the main restriction plane are merged
                                    // into one limit, and restrictions in the main plane are
                                    // dropped. Example: restrictions in planes Z and X, with main
                                    // plane Y, become one limit on Z plus an additional
                                    // restriction on X. If every restriction lies in the main
                                    // plane, only the first one is used.
                                    if (limitNames.Value.Count == 1)
                                        throughLimitsObjDef.CreateSurfaceLimit(limitSurface, limitNames.Value[0].Restriction, limitNames.Value[0].RestrictionPlane);
                                    else if (limitNames.Value.Count > 1)
                                    {
                                        int idxLimit = 0;
                                        //First define the restrictions in planes other than the main restriction plane
                                        foreach (var limitNamess in limitNames.Value)
                                        {
                                            if (limitNamess.RestrictionPlane != restrictionPlane)
                                            {
                                                if (idxLimit == 0)
                                                {
                                                    limitObj = throughLimitsObjDef.CreateSurfaceLimit(limitSurface, limitNamess.Restriction, limitNamess.RestrictionPlane);
                                                }
                                                else
                                                    limitObj?.AddAdditionalRestriction(limitNamess.Restriction, limitNamess.RestrictionPlane);

                                                ++idxLimit;
                                            }
                                        }
                                        if (idxLimit == 0)
                                        {
                                            throughLimitsObjDef.CreateSurfaceLimit(limitSurface, limitNames.Value.ElementAt(0).Restriction, limitNames.Value.ElementAt(0).RestrictionPlane);
                                        }
                                    }
                                }
                            }
                            // The surface object is built at once, after all its limits are
                            // attached.
                            surfaceObject.BuildGeometry(GeometryAsyncService.Service);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the helper's dictionary in four passes. Pass one drops five-field limits that
        /// name no dictionary key. Pass two renames keys to model surface names with a
        /// "_&lt;linkId&gt;" suffix, creating plane objects or through-curve surfaces where needed.
        /// Pass three redirects limit references to the new names. Pass four logs every limit that
        /// still names no key.
        /// </summary>
        private void CreateSurfaceConceptsIfMissingFromCellTopology(CompartmentSurfacesHelper surfaceHelper)
        {
            foreach (var surfaceNameToRestriction in surfaceHelper.GetDictionary())
            {
                foreach (var linkIdToLimit in surfaceNameToRestriction.Value)
                {
                    var links = linkIdToLimit.Value;
                    if (!links.IsConcave)
                    {
                        if (links.limits.Count > 0)
                        {
                            // The limits are copied to an array because matching entries are
                            // removed from links.limits inside this loop.
                            var originalLimits = new string[links.limits.Count];
                            links.limits.CopyTo(originalLimits);
                            foreach (var limit in originalLimits)
                            {
                                string discard1 = null;
                                string limitName = null;
                                GeometryRestrictions dicard2 = default(GeometryRestrictions);
                                EnumIntersectPlane discard3 = EnumIntersectPlane.Undefined;
                                int priority = 0;

                                var attribs = CompartmentSurfacesHelper.GetLimitAttribs(limit, out discard1, out limitName, out dicard2, out discard3, out priority);
                                // Only five-field entries are checked; the two-field "mirror,name"
                                // header always stays.
                                if (attribs.Length == 5)
                                {
                                    if (!surfaceHelper.GetDictionary().ContainsKey(limitName))
                                    {
                                        links.limits.Remove(limit);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The keys are snapshotted because the loop both adds renamed keys and removes old
            // ones. Keys added during the loop are not in the snapshot and are not processed
            // again.
            var surfaceNames = new string[surfaceHelper.GetDictionary().Count];
            surfaceHelper.GetDictionary().Keys.CopyTo(surfaceNames, 0);
            foreach (var surfaceName in surfaceNames)
            {
                var links = surfaceHelper.GetDictionary()[surfaceName];
                // The model surface is looked up once per key and shared by all of that key's
                // links.
                var surf = this.CurrentGeometry.FindSurfaceConcept(surfaceName) as SurfaceConceptBase;
                foreach (var linkIdToLimit in links)
                {
                    var link = linkIdToLimit.Value;
                    if (!link.IsConcave)                    
                    {
                        var restrictions = link.limits.ToList();
                        bool mirror = false;
                        if (restrictions.Count > 0)
                        {
                            // Mirroring is set only when the whole first entry parses as the
                            // integer 1; anything else, including a "mirror,name" header, leaves
                            // it false.
                            int valType;
                            if (int.TryParse(restrictions[0], out valType))
                                mirror = valType == 1;
                        }
                        // For a name with no model surface, a plane object is rebuilt from the
                        // room topology. If none is found the key stays as it is.
                        if (surf == null)
                        {
                            // Create PlaneObject 
                            surf = this.CreatePlaneObjectConceptFromRoomTopologySurface(surfaceName, mirror);
                        }

                        if (surf != null)
                        {
                            // The new key is the surface's scriptable name plus "_" plus the link
                            // key, with a fresh header first. Entries from index 1 onward are
                            // copied after it, since index 0 is treated as the old header.
                            // Example: for surface "DECK", link 0, not mirrored, the key becomes
                            // "DECK_0" with first entry "0,DECK".
                            var surfName = surf.ScriptableName + "_" + linkIdToLimit.Key;
                            var limitSpecStr = (mirror ? "1" : "0") + "," + surfaceName;
                            surfaceHelper.AddLimitSurfaceInDictionary(surfName, 0, limitSpecStr);
                            for (int i = 1; i < restrictions.Count; ++i)
                            {
                                var limitSpecStr2 = restrictions[i];
                                surfaceHelper.AddLimitSurfaceInDictionary(surfName, 0, limitSpecStr2);
                            }

                            // The old key is removed once its content lives under the new key.
                            surfaceHelper.GetDictionary().Remove(surfaceName);
                        }
                    }
                    else
                    {
                        //Create surface concepts ... to make this work better ... 
                        var surfCon = this.CurrentGeometry.CreateSurfaceConcept(surfaceName);
                        var throughCurveDef = new ThroughCurvesSurfaceDefinition();
                        surfCon.Definition = throughCurveDef;
                        foreach (var edges in link.edges)
                        {
                            // Nothing in model tree. 
                            if (edges.curveIds[0] == -1)
                            {
                                // An edge with no model curve becomes a straight two-point curve
                                // concept, free at both ends, named "TempCurve".
                                var aCurve = this.CurrentGeometry.CreateCurveConcept("TempCurve");
                                aCurve.ProjectionPlane = EnumProjection.YZ; // Setting projection to proper plane (e.g. STR and so on...) will give problems during intersection calculation
                                aCurve.CurvePlane = EnumProjection.YZ;
                                aCurve.DoSortCurvePoints = new BoolParameter(false);
                                aCurve.SideCode = EnumSideCode.MainFrame;

                                var cPP1 = aCurve.CreateCurvePointConcept();
                                cPP1.X = new LengthParameter(edges.StartPoint.X);
                                cPP1.Y = new LengthParameter(edges.StartPoint.Y);
                                cPP1.Z = new LengthParameter(edges.StartPoint.Z);
                                cPP1.AngleInCode = EnumAngleCode.Free;
                                cPP1.AngleOutCode = EnumAngleCode.Free;

                                var cPP2 = aCurve.CreateCurvePointConcept();
                                cPP2.X = new LengthParameter(edges.EndPoint.X);
                                cPP2.Y = new LengthParameter(edges.EndPoint.Y);
                                cPP2.Z = new LengthParameter(edges.EndPoint.Z);
                                cPP2.AngleInCode = EnumAngleCode.Free;
                                cPP2.AngleOutCode = EnumAngleCode.Free;

                                aCurve.BuildGeometry();
                                throughCurveDef.Curves.Add(aCurve);
                            }
                            else
                            {
                                var curve = surfaceHelper.allCurves[edges.curveIds[0]];
                                //Creating copy and trimming does not work due to bool parameter attribs ...

                                Curve copyCurve = curve.Curve.CreateCopy();
                                copyCurve.IntersectionEntries.Clear();
                                copyCurve.IntersectionReferences.Clear();
                                copyCurve.Trim(new CurvePoint((Point3D)edges.StartPoint), new CurvePoint((Point3D)edges.EndPoint), false, true);

                                var aCurve = this.CurrentGeometry.CreateCurveConcept(curve.CurveName);
                                aCurve.ProjectionPlane = EnumProjection.YZ; // Setting projection to proper plane (e.g. STR and so on...) will give problems during intersection calculation
                                aCurve.CurvePlane = EnumProjection.YZ;
                                aCurve.DoSortCurvePoints = new BoolParameter(false);
                                aCurve.SideCode = EnumSideCode.MainFrame;
                                foreach (var point in ((Curve)copyCurve).CurvePoints)
                                {
                                    var cpp = aCurve.CreateCurvePointConcept();
                                    cpp.X = new LengthParameter(point.X);
                                    cpp.Y = new LengthParameter(point.Y);
                                    cpp.Z = new LengthParameter(point.Z);
                                    cpp.AngleInCode = point.AngleInCode;
                                    cpp.AngleIn = new LengthParameter(point.AngleIn);
                                    cpp.AngleOutCode = point.AngleOutCode;
                                    cpp.AngleOut = new LengthParameter(point.AngleOut);
                                }
                                aCurve.BuildGeometry();
                                throughCurveDef.Curves.Add(aCurve);
                            }
                        }
                        surfCon.PrepOptions = new SurfacePrepareOptions(8, 8, false, true);
                        // The surface is built immediately so that its ScriptableName is final
                        // before it is compared with the topology name below.
                        surfCon.BuildGeometry(GeometryAsyncService.Service);

                        // Only when the new concept's scriptable name differs from the topology
                        // name is the entry re-keyed. The re-keyed entry is marked concave, so
                        // CreateSurfacesFromCellTopology and pass four skip it.
                        if (surfCon.ScriptableName != surfaceName)
                        {
                            var surfName = surfCon.ScriptableName + "_" + linkIdToLimit.Key;
                            var restrictions = link.limits.ToList();
                            bool mirror = false;
                            if (restrictions.Count > 0)
                            {
                                int valType;
                                if (int.TryParse(restrictions[0], out valType))
                                    mirror = valType == 1;
                            }
                            var limitSpecStr = (mirror ? "1" : "0") + "," + surfaceName;
                            surfaceHelper.AddLimitSurfaceInDictionary(surfName, 0, limitSpecStr);
                            surfaceHelper.GetDictionary().Remove(surfaceName);
                            surfaceHelper.SetConcave(surfName, 0);
                        }
                    }
                }
            }

            // Pass three reads the header of link 0 to get the name each entry was known by. Every
            // other limit is run through UpdateLimitNameRefs; all entries written in pass two use
            // link id 0.
            foreach (var surfaceNameToRestriction in surfaceHelper.GetDictionary())
            {
                var linkIdToLimit = surfaceNameToRestriction.Value[0]; // Only way to access dictionary entry
                var links = linkIdToLimit;
                var limitNames = links.limits;
                if (limitNames.Count > 0)
                {
                    var firstLimitTerm = limitNames[0];
                    var split2 = firstLimitTerm.Split(new[] { ',' });
                    if (split2.Length == 2)
                    {
                        var limitName = split2[1];
                        Dictionary<string, string> limitNamesToBeReplaced = new Dictionary<string, string>();
                        for (int i = 1; i < limitNames.Count; ++i)
                        {
                            string newLimit = UpdateLimitNameRefs(surfaceHelper, surfaceNameToRestriction.Key, limitName, limitNames[i], limitNames);
                            if (newLimit != null)
                            {
                                limitNamesToBeReplaced.Add(limitNames[i], newLimit);
                            }
                        }
                        // Replacements are collected first and applied after the loop, so the list
                        // is not modified while it is being enumerated. Replaced limits move to
                        // the end of the list, behind the header.
                        foreach (var limitsToBeReplaced in limitNamesToBeReplaced)
                        {
                            links.limits.Remove(limitsToBeReplaced.Key);
                            links.limits.Add(limitsToBeReplaced.Value);
                        }
                    }
                }
            }

            // Pass four only reports: a five-field limit whose target is still not a dictionary
            // key is logged as an error, and the entry is left in place.
            foreach (var surfaceNameToRestriction in surfaceHelper.GetDictionary())
            {
                var linkIdToLimit = surfaceNameToRestriction.Value[0]; // Only way to access dictionary entry
                var links = linkIdToLimit;
                if (!links.IsConcave)
                {
                    var limitNames = links.limits;
                    if (limitNames.Count > 0)
                    {
                        foreach (var limit in limitNames)
                        {
                            string discard1 = null;
                            string limitName = null;
                            GeometryRestrictions restrictions1 = default(GeometryRestrictions);
                            EnumIntersectPlane limitAxis = EnumIntersectPlane.Undefined;
                            int priority = 0;

                            var attribs = CompartmentSurfacesHelper.GetLimitAttribs(limit, out discard1, out limitName, out restrictions1, out limitAxis, out priority);
                            if (attribs.Length == 5)
                            {
                                if (!surfaceHelper.GetDictionary().ContainsKey(limitName))
                                {
                                    LogService.Error("Compartment limit not updated: " + limitName, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds dictionary entries that stand for this limit's target: their header names it, or
        /// their key equals it, and their mirror flag equals the limit's priority field. For the
        /// first such entry whose limits point back at oldName, those references are rewritten to
        /// newName and null is returned. Otherwise the limit string is rewritten to point at a
        /// linked entry, provided none of its limits already names newName. Null means no change.
        /// </summary>
        private static string UpdateLimitNameRefs(CompartmentSurfacesHelper surfaceHelper, string newName, string oldName, string limitInpString, List<string> allLimits)
        {
            string limitPlaneName = null;
            string limitName = null;
            GeometryRestrictions restriction = default(GeometryRestrictions);
            EnumIntersectPlane limitAxis = EnumIntersectPlane.Undefined;
            int priority = 0;

            var limitInfo = CompartmentSurfacesHelper.GetLimitAttribs(limitInpString, out limitPlaneName, out limitName, out restriction, out limitAxis, out priority);
            if (limitInfo.Length != 5)
            {
                //This should never fail as this gets checked earlier.
                return null;
            }
            string ret = null;

            List<string> matchingReferences = new List<string>();
            foreach (var surfaceToRestriction in surfaceHelper.GetDictionary())
            {
                var limits = surfaceToRestriction.Value[0].limits;
                if (limits.Count > 0)
                {
                    var firstLimit = limits[0];
                    var split = firstLimit.Split(new[] { ',' });
                    if (split.Length == 2)
                    {
                        // The header's mirror flag is reduced to 0 or 1 and compared with the
                        // fifth field (priority) of the limit being updated.
                        var mirrorType = split[0] == "1" ? 1 : 0;
                        if (split[1] == limitName || surfaceToRestriction.Key == limitName)
                        {
                            //We got a match on a add allways or if its a surface name (because surface can depend on itself)
                            if (mirrorType == priority)
                            {
                                matchingReferences.Add(surfaceToRestriction.Key);
                            }
                        }
                    }
                }
            }

            if (matchingReferences.Count > 0)
            {
                foreach (var surfName in matchingReferences)
                {
                    bool bLimitNameExists = false;
                    bool bNewlimitNameExists = false;
                    var limits = surfaceHelper.GetDictionary()[surfName][0].limits;
                    Dictionary<string, string> clashingLimits = new Dictionary<string, string>(); //Key (the clashing limit, value the new limit)
                    // Rewriting only happens when IsLinkBetweenLimits confirms that the two
                    // surfaces are really connected.
                    bool addLimit = IsLinkBetweenLimits(surfaceHelper, newName, oldName, limits, allLimits);
                    if (addLimit)
                    {
                        foreach (var limitInpStr in limits)
                        {
                            GeometryRestrictions restriction1 = default(GeometryRestrictions);
                            EnumIntersectPlane limitAxis1 = EnumIntersectPlane.Undefined;
                            int priority1 = 0;
                            string limitName1 = null, limitPlaneName1 = null;

                            string[] limitInfo1 = CompartmentSurfacesHelper.GetLimitAttribs(limitInpStr, out limitPlaneName1, out limitName1, out restriction1, out limitAxis1, out priority1);
                            if (limitInfo1.Length == 5)
                            {
                                if (limitName1 == oldName && priority == priority1)
                                {
                                    // The back-reference is rebuilt with newName, the original
                                    // restriction and axis fields, and priority forced to 0.
                                    // Example: "PL,DECK,2,1,0" with oldName "DECK" and newName
                                    // "DECK_0" becomes "PL,DECK_0,2,1,0".
                                    clashingLimits.Add(limitInpStr, limitPlaneName1 + "," + newName + "," + limitInfo1[2] + "," + limitInfo1[3] + ",0");
                                    bLimitNameExists = true;
                                }
                                else if (limitName1 == newName && priority == priority1)
                                {
                                    bNewlimitNameExists = true;
                                }
                            }
                        }
                    }

                    // Once back-references were rewritten in one matching entry, the loop stops
                    // and null is returned, leaving later matches untouched.
                    if (bLimitNameExists)
                    {
                        foreach (var oldToNewEntry in clashingLimits)
                        {
                            limits.Remove(oldToNewEntry.Key);
                            surfaceHelper.AddLimitSurfaceInDictionary(surfName, 0, oldToNewEntry.Value);
                            ret = null;
                        }
                        break;
                    }
                    else if (addLimit && !bNewlimitNameExists)
                    {
                        // Each later qualifying match overwrites ret, so the last one wins.
                        // Example: "PL,HULL,2,1,0" matched by key "HULL_0" returns
                        // "PL,HULL_0,2,1,0".
                        ret = limitPlaneName + "," + surfName + "," + limitInfo[2] + "," + limitInfo[3] + "," + priority;
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// True when both surfaces' limits name a common third surface with equal priority,
        /// compared after GetSurfaceOldName maps renamed keys back. Limits that point at the
        /// current surface are ignored. Failing that, the result is true when the other surface's
        /// header target and mirror flag are shared by exactly one dictionary entry.
        /// </summary>
        private static bool IsLinkBetweenLimits(CompartmentSurfacesHelper surfaceHelper, string curSurfNewName, string curSurfOldName, List<string> limitsOtherSurf, List<string> limitsCurSurf)
        {
            // Verify the links from Limits DB's. It returns the full name definition as in EH_8. (Ex - EH_8_viaAsde_Level_2)
            foreach (var limitInpStr in limitsOtherSurf)
            {
                string surfOtherName = null;
                GeometryRestrictions restriction1 = default(GeometryRestrictions);
                EnumIntersectPlane limitAxis1 = EnumIntersectPlane.Undefined;
                int priority1 = 0;
                string limitName1 = null;

                // The second out value of GetLimitAttribs is the limit's surface name, which is
                // what the rest of this loop compares.
                string[] limitInfo1 = CompartmentSurfacesHelper.GetLimitAttribs(limitInpStr, out limitName1, out surfOtherName, out restriction1, out limitAxis1, out priority1);
                if (limitInfo1.Length == 5)
                {
                    // if it has link and the link is not with itself.
                    if (surfOtherName != curSurfOldName && surfOtherName != curSurfNewName)
                    {
                        // Get the actual Limit name before checking in the limitsCurSurf
                        surfOtherName = surfaceHelper.GetSurfaceOldName(surfOtherName);
                        foreach (var limitInpStr2 in limitsCurSurf)
                        {
                            string surfCurName = null;
                            GeometryRestrictions restriction2 = default(GeometryRestrictions);
                            EnumIntersectPlane limitAxis2 = EnumIntersectPlane.Undefined;
                            int priority2 = 0;
                            string discard1 = null;

                            string[] limitInfo = CompartmentSurfacesHelper.GetLimitAttribs(limitInpStr2, out discard1, out surfCurName, out restriction2, out limitAxis2, out priority2);
                            if (limitInfo.Length == 5)
                            {
                                // Get the actual limitname before checking with 
                                surfCurName = surfaceHelper.GetSurfaceOldName(surfCurName);
                                // A match needs the same original surface name and the same
                                // priority in both limit strings.
                                if (surfOtherName == surfCurName && priority1 == priority2)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            if (limitsOtherSurf.Count > 0)
            {
                var firstLimit = limitsOtherSurf[0];
                var split = firstLimit.Split(new[] { ',' });
                if (split.Length == 2)
                {
                    var mirrorType = split[0] == "1" ? 1 : 0;
                    var limitName = split[1];
                    List<string> limitNameSurfs = new List<string>();
                    foreach (var surfaceToRestriction in surfaceHelper.GetDictionary())
                    {
                        var limits = surfaceToRestriction.Value[0].limits;
                        if (limits.Count > 0)
                        {
                            var firstLimit2 = limits[0];
                            var split2 = firstLimit2.Split(new[] { ',' });
                            if (split2.Length == 2)
                            {
                                var mirrorType2 = split2[0] == "1" ? 1 : 0;
                                if (split2[1] == limitName && mirrorType2 == mirrorType)
                                {
                                    limitNameSurfs.Add(surfaceToRestriction.Key);
                                }
                            }
                        }
                    }
                    // The other surface's own entry always matches its own header, so a count of 1
                    // means no other entry shares that target and mirror flag.
                    if (limitNameSurfs.Count == 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Searches the cells' room geometry for the first surface object whose owner is a plane
        /// object with this exact name, and copies it into a new plane concept. Three-point planes
        /// copy three points, and axis planes copy axis and value. Any other plane type creates a
        /// concept with only PlaneType set and no geometry build. Returns null when no such plane
        /// exists.
        /// </summary>
        private SurfaceGeometryConcepts.PlaneObjectConcept CreatePlaneObjectConceptFromRoomTopologySurface(string surfaceName, bool mirror)
        {
            foreach (var cell in this.CurrentGeometry.Cells)
            {
                foreach (Surface surf in cell.Room.GeometryPart.Surfaces)
                {
                    var surfObj = surf as SurfaceObject;
                    var pln = surfObj?.OwnerSurface as PlaneObject;
                    if (pln != null)
                    {
                        if (pln.Name == surfaceName)
                        {
                            SurfaceGeometryConcepts.PlaneObjectConcept aPlane = this.CurrentGeometry.CreatePlaneObjectConcept(surfaceName);
                            aPlane.PlaneType = pln.PlaneType;
                            if (pln.PlaneType == EnumPlaneType.ThreePoint)
                            {
                                // For the first two points, the Y coordinate is negated when
                                // mirror is set.
                                var pp = aPlane.CreatePoint();
                                pp.X = new LengthParameter(pln.P1.X);
                                if (mirror)
                                    pp.Y = new LengthParameter(pln.P1.Y * -1);
                                else
                                    pp.Y = new LengthParameter(pln.P1.Y);

                                pp.Z = new LengthParameter(pln.P1.Z);
                                pp = aPlane.CreatePoint();
                                pp.X = new LengthParameter(pln.P2.X);
                                if (mirror)
                                    pp.Y = new LengthParameter(pln.P2.Y * -1);
                                else
                                    pp.Y = new LengthParameter(pln.P2.Y);

                                pp.Z = new LengthParameter(pln.P2.Z);
                                pp = aPlane.CreatePoint();
                                pp.X = new LengthParameter(pln.P3.X);
                                if (mirror)
                                    pp.Y = new LengthParameter(pln.P3.Y);
                                else
                                    pp.Y = new LengthParameter(pln.P3.Y * -1);

                                pp.Z = new LengthParameter(pln.P3.Z);
                                //Create a plane object; which is not mirrored -> To avoid having more planes with reverse normals

                                aPlane.BuildGeometry();
                            }
                            else if (pln.PlaneType == EnumPlaneType.IntersectAxis)
                            {
                                aPlane.Axis = pln.Axis;
                                // Only a Y-axis plane is mirrored, by negating its value. For
                                // example, Y = 5 becomes Y = -5, while X and Z planes keep their
                                // value.
                                if (aPlane.Axis == EnumIntersectPlane.Y && mirror)
                                    aPlane.PlaneValue = new LengthParameter(pln.Value*-1);
                                else
                                    aPlane.PlaneValue = new LengthParameter(pln.Value);
                                aPlane.BuildGeometry();
                            }
                            return aPlane;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Scans every limit of every room. The last limit whose owner surface has this exact name
        /// decides the result, which is Undefined when none matches.
        /// </summary>
        private EnumIntersectPlane GetRestrictionPlaneFromRoomTopologySurface(string surfaceName)
        {
            EnumIntersectPlane ret = EnumIntersectPlane.Undefined;
            foreach (var cell in this.CurrentGeometry.Cells)
            {
                foreach (var limit in cell.Room.Limits)
                {
                    var surfObj = limit.Surface as SurfaceObject;
                    if (surfObj?.OwnerSurface != null)
                    {
                        if (surfObj.OwnerSurface.Name == surfaceName)
                        {
                            ret = limit.RestrictionPlane;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The same search as GetRestrictionPlaneFromRoomTopologySurface, but it also reports the
        /// matching limit's Value. position starts at 0.0 and is overwritten by the last match.
        /// </summary>
        private EnumIntersectPlane GetRestrictionPlaneValuesFromRoomTopologySurface(string surfaceName, out double? position)
        {
            EnumIntersectPlane ret = EnumIntersectPlane.Undefined;
            position = 0.0;
            foreach (var cell in this.CurrentGeometry.Cells)
            {
                foreach (var limit in cell.Room.Limits)
                {
                    var surfObj = limit.Surface as SurfaceObject;
                    if (surfObj?.OwnerSurface != null)
                    {
                        if (surfObj.OwnerSurface.Name == surfaceName)
                        {
                            ret = limit.RestrictionPlane;
                            position = limit.Value;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Initialize a curve concept.
        /// </summary>
        private Statement InitializeCurve(Definition def, Statement first, bool bIsTangentFunction, bool doCreateConcept)
        {
            // Reads a block made of a header, an optional projection statement (absent for YZ), a
            // curve-points statement and an optional side-condition statement. The return value is
            // the last statement consumed, so the dispatcher continues after it. Any early return
            // hands back the statement reached so far.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                // The header's second token is the name, so it is retyped as a variable before
                // anything else reads the statement.
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;
                CurveConcept curve = null;
                if (bIsTangentFunction)
                {
                    LogService.Warning("SOLDEMEX import", $"TFG {def.Name} will be ignored - Tangent functions not supported in this version.");
                }
                else if( doCreateConcept )
                { 
                    curve = this.CurrentGeometry.CreateCurveConcept(name);
                }
                else
                {
                    // A stub is not in CurrentGeometry.Curves, so FindCurve never returns it and
                    // the build passes never build it.
                    curve = new CurveConcept() {Name = name };
                }
                
                if (curve == null)
                    return ret;

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                // First coordinate system set
                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    return ret;

                // The command of the first statement selects the projection, and an unknown
                // projection ends the block right after the header.
                var projection = CommandType.GetProjection(next.Tokens[0].CommandType.Type);
                if (projection == EnumProjection.Undefined)
                    return ret;

                curve.ProjectionPlane = projection;
                // The definition's own spline type wins. Otherwise YZ curves get Cubic, and all
                // other projections get the model default set in InitializeObjectsFromDefinitions.
                if (def.SplineType != EnumSplineType.Undefined)
                {
                    curve.SplineType = def.SplineType;
                }
                else
                {
                    // Spline type attribute is set to style 2 (cubic) by default for curve with projection type (CCS) not equal to -
                    // This is done so that all the spline types can be preserved in the vertex, instead of converting it to cubit by default
                    // Optimization work can be done here to avoid this default spline type after all combination of spline types are handled
                    if (projection == EnumProjection.YZ)
                    {
                        curve.SplineType = EnumSplineType.Cubic;
                    }
                    else
                    {
                        curve.SplineType = CurrentGeometry.SplineTypeDefault;
                    }
                }

                // For projections other than YZ, this statement holds projection data and the
                // curve points follow in the next statement. For YZ, the same statement is read
                // again below as the curve-points statement.
                if (projection != EnumProjection.YZ)
                {
                    // A Plane projection is positioned by a plane; any other projection reads
                    // projection points.
                    if (curve.ProjectionPlane == EnumProjection.Plane)
                        this.ParseProjectionPlane(curve, next);
                    else
                        this.ParseProjectionOrCurvePoints(curve, next, false);

                    ret = next;
                    next = GetNextStatement(def, next);
                    if (next == null)
                        return ret;
                }

                // Second coordinate system set
                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    return ret;

                var projection2 = CommandType.GetProjection(next.Tokens[0].CommandType.Type);
                if (projection2 == EnumProjection.Undefined)
                    return ret;

                curve.CurvePlane = projection2;
                this.ParseProjectionOrCurvePoints(curve, next, true);
                ret = next;

                // A single point defined by another curve switches the curve to best-fit sorting.
                // Otherwise, fewer than two points ends the block before any side condition is
                // read.
                if (curve.CurvePlanePoints.Count == 1 && curve.CurvePlanePoints[0].Definition is CurvePointDefinition)
                {
                    curve.SortCriterion = EnumSortCriterion.BestFit;
                }
                else if (curve.CurvePlanePoints.Count < 2)
                {
                    return ret;
                }

                next = GetNextStatement(def, next);
                if (next == null)
                    return ret;

                // When the next statement is not a side condition, ret stays on the curve-points
                // statement, so the dispatcher reads that statement as a new top-level command.
                if (next.Tokens[0].TokenType != EnumTokenType.Command ||
                    next.Tokens[0].CommandType.Type != EnumCommandType.SideCondition)
                    return ret;

                // Side condition, optional
                if (next.Tokens.Count >= 2)
                    SetSideCondition(curve, next.Tokens[1]);

                ret = next;
            }

            return ret;
        }

        /// <summary>
        /// Initialize a point.
        /// </summary>
        private Statement InitializePoint(Definition def, Statement first)
        {
            // Always returns the header, since a point lives on one statement. ParsePoint creates
            // a concept only when there is a value token after the name.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                PointConcept scurvepoint;
                this.ParsePoint(def, first.Tokens, out scurvepoint);
            }

            return ret;
        }

        /// <summary>
        /// Initialize a plane.
        /// </summary>
        private Statement InitializePlane(Definition def, Statement first)
        {
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;
                // The plane concept is added to the model as soon as the header has a name, even
                // if no valid positioning statement follows.
                var plane = this.CurrentGeometry.CreatePlaneObjectConcept(name);

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    return ret;

                // "Through" lists points, curves or values. Any other command is taken as an axis
                // with a value, such as X 15.
                if (next.Tokens[0].CommandType.Type == EnumCommandType.Through)
                    this.ParsePlaneThrough(plane, next);
                else
                    this.ParsePrincipalPlane(plane, next);

                ret = next;
            }

            return ret;
        }

        /// <summary>
        /// Parse principal plane
        /// </summary>
        private void ParsePrincipalPlane(SurfaceGeometryConcepts.PlaneObjectConcept plane, Statement next)
        {
            var token = next.Tokens[0];
            if (token.TokenType != EnumTokenType.Command)
                return;
            // Exactly an axis command and a value are required. PlaneType becomes IntersectAxis
            // even when the command is not X, Y or Z, and Axis is then left unchanged.
            if (next.Tokens.Count != 2)
                return;

            plane.PlaneType = EnumPlaneType.IntersectAxis;
            if (token.CommandType.Type == EnumCommandType.X ||  token.CommandType.Type == EnumCommandType.Y ||
                token.CommandType.Type == EnumCommandType.Z)
            {
                plane.Axis = SProjectionHelper.ToEnumIntersection(token.CommandType.Type);
            }
            
            token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.DoubleValue)
            {
                // Only a double-value token sets the position. For example, "X 15" gives the plane
                // x = 15.
                plane.PlaneValue = new LengthParameter(token.DoubleList[0]); ;
            }
        }

        /// <summary>
        /// Parse through.
        /// </summary>
        private void ParsePlaneThrough(SurfaceGeometryConcepts.PlaneObjectConcept plane, Statement next)
        {
            // An axis command after "Through" makes the plane parallel to that axis through the
            // points that follow, so reading starts at index 2. A curve reference not starting
            // with '*' makes the plane bounded by that closed curve, and no other tokens are read.
            int start = 1;
            var token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Command)
            {
                if (token.CommandType.Type == EnumCommandType.X ||
                    token.CommandType.Type == EnumCommandType.Y ||
                    token.CommandType.Type == EnumCommandType.Z)
                {
                    plane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                    start = 2;
                    plane.Axis = SProjectionHelper.ToEnumIntersection(token.CommandType.Type);
                }
            }
            else if (token.Value[0] != '*' && token.TokenType == EnumTokenType.Curve)
            {
                var curve = FindCurve(token.Value);
                if (curve != null)
                {
                    plane.PlaneType = EnumPlaneType.ClosedPlaneCurve;
                    plane.BoundaryCurve = curve;
                }
                return;
            }

            for (int i = start; i < next.Tokens.Count; i++)
            {
                token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Point3D)
                {
                    // Point2D has only two values and should be handled as that.
                    if (double.IsNaN(token.DoubleList[0]))
                    {
                        token.DoubleList.RemoveAt(0);
                        token.TokenType = EnumTokenType.Point2D;
                        plane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                        plane.Axis = EnumIntersectPlane.X;
                    }
                    else if (double.IsNaN(token.DoubleList[1]))
                    {
                        token.DoubleList.RemoveAt(1);
                        token.TokenType = EnumTokenType.Point2D;
                        plane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                        plane.Axis = EnumIntersectPlane.Y;
                    }
                    else if (double.IsNaN(token.DoubleList[2]))
                    {
                        token.DoubleList.RemoveAt(2);
                        token.TokenType = EnumTokenType.Point2D;
                        plane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                        plane.Axis = EnumIntersectPlane.Z;
                    }

                    plane.SetPoint3D(token.DoubleList);
                }
                else if (token.TokenType == EnumTokenType.Point2D)
                {
                    plane.SetPoint3D(token.DoubleList);
                }
                else if (token.TokenType == EnumTokenType.RefPoint)
                {
                    // A reference point adds the referenced point concept's position, and an
                    // unknown name is skipped.
                    var point = this.FindPoint(token.Value);
                    if (point != null)
                    {
                        plane.SetPoint3D(point);
                    }
                }
                else if (token.TokenType == EnumTokenType.DoubleValue)
                {
                    // A bare value turns the plane into an axis plane at that value, which
                    // replaces any type set earlier.
                    plane.PlaneType = EnumPlaneType.IntersectAxis;
                    plane.PlaneValue = new LengthParameter(token.DoubleList[0]);
                }
            }
        }

        /// <summary>
        /// Build the geometry objects from the list of definition.
        /// </summary>
        private void BuildGeometryObject(Definition def)
        {
            // Finds the concept by definition type and name, and builds it. Tangent functions,
            // double cylinders, rooms and undefined definitions build nothing, and any other type
            // throws ArgumentOutOfRangeException. A name that is not in the model also builds
            // nothing.
            Concept concept = null;

            switch (def.DefinitionType)
            {
                case EnumDefinitionType.Curve:
                    concept = this.FindCurve(def.Name);
                    break;
                case EnumDefinitionType.Surface:
                case EnumDefinitionType.Plane:
                case EnumDefinitionType.Cylinder:
                case EnumDefinitionType.SurfaceObject:
                case EnumDefinitionType.FacetSurface:
                case EnumDefinitionType.ConnectionSurface:
                    concept = this.FindSurface(def.Name);
                    break;
                case EnumDefinitionType.Point:
                    concept = this.FindPoint(def.Name);
                    break;
                case EnumDefinitionType.Undefined:
                case EnumDefinitionType.TangentFunction:
                case EnumDefinitionType.DoubleCylinder:
                case EnumDefinitionType.Room:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (concept == null)
            {
                return;
            }

            var surfCon = concept as SurfaceConceptBase;
            if (surfCon != null)
            {
                // The surface is built with the fourth prepare flag forced to false. Afterwards
                // the options are restored with the original CleanupEdges value in that slot, and
                // the fifth flag is false both times.
                var pq = surfCon.PrepOptions;
                surfCon.PrepOptions = new SurfacePrepareOptions(pq.MeshSizeU, pq.MeshSizeV, pq.SetBoundary, false,false);
                surfCon.BuildGeometry(GeometryAsyncService.Service);
                surfCon.PrepOptions = new SurfacePrepareOptions(pq.MeshSizeU, pq.MeshSizeV, pq.SetBoundary, pq.CleanupEdges,false);
            }
            else
            {
                ((IGeometryConcept)concept).BuildGeometry();
            }
        }

        /// <summary>
        /// Initialize a surface.
        /// </summary>
        private Statement InitializeSurface(Definition def, Statement first)
        {
            // Reads a header, a creation statement (Through, From, Reflect or Combine) and an
            // optional Out statement. A From statement throws an exception with the statement text
            // and aborts parsing. Any other creation command ends the block without creating a
            // surface.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    return ret;

                SurfaceConcept surfCon;
                if (next.Tokens[0].CommandType.Type == EnumCommandType.Through)
                {
                    surfCon = this.CurrentGeometry.CreateSurfaceConcept(name);
                     this.ParseSurfaceCurves(surfCon, next);
                }
                else if (next.Tokens[0].CommandType.Type == EnumCommandType.From)
                {
                    surfCon = this.CurrentGeometry.CreateSurfaceConcept(name);
                    this.ParseSurfaceFrom(surfCon, next);
                }
                else if (next.Tokens[0].CommandType.Type == EnumCommandType.Reflect)
                {
                    surfCon = this.CurrentGeometry.CreateSurfaceConcept(name);
                    this.ParseSurfaceReflection(surfCon, next);
                }
                else if (next.Tokens[0].CommandType.Type == EnumCommandType.Combine)
                {
                    surfCon = this.CurrentGeometry.CreateSurfaceConcept(name);
                    this.ParseSurfaceSurfaces(surfCon, next);
                }
                else
                {
                    return ret;
                }

                next = GetNextStatement(def, next);
                if( next == null )
                    return ret;

                // A following statement with fewer than two tokens is left unconsumed, and ret
                // stays on the header.
                if (next.Tokens.Count < 2)
                    return ret;

                // An Out statement sets the outside direction. The statement after the creation
                // line is consumed either way, since ret moves to it.
                if (next.Tokens[0].CommandType.Type == EnumCommandType.Out)
                {
                    surfCon.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
                }
                ret = next;
            }
            return ret;
        }

        /// <summary>
        /// Names are compared case-sensitively against the six signed axis names and give the
        /// matching unit vector. For example, "-y" gives (0,-1,0), while "X" in upper case falls
        /// through to the parameterless Vector3D.
        /// </summary>
        private static Vector3D SetOutsideVectorFromCommand(CommandType outsideCmd)
        {
            if (outsideCmd.Name == "x")
            {
                return new Vector3D(1, 0, 0);
            }
            if (outsideCmd.Name == "y")
            {
                return new Vector3D(0, 1, 0);
            }
            if (outsideCmd.Name == "z")
            {
                return new Vector3D(0, 0, 1);
            }
            if (outsideCmd.Name == "-x")
            {
                return new Vector3D(-1, 0, 0);
            }
            if (outsideCmd.Name == "-y")
            {
                return new Vector3D(0, -1, 0);
            }
            if (outsideCmd.Name == "-z")
            {
                return new Vector3D(0, 0, -1);
            }

            return new Vector3D();
        }

        /// <summary>
        /// Initialize a cylinder.
        /// </summary>
        private Statement InitializeCylinder(Definition def, Statement first)
        {
            // Reads a header, a base definition (a named Base curve, two Axis points, or an inline
            // two-statement curve), an optional "Form R=…" radius, an optional Close, an "In
            // <projection> [min] max" range and an optional Out statement. Each step that fails
            // ends the block at the statement reached so far.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;
                CylinderSurfaceConcept cyl;
                // With cylinder surfaces excluded, the cylinder is still parsed into a detached
                // concept, so its statements are consumed the same way.
                if (ParserOptions.IncludeCylinderSurface)
                {
                    cyl = this.CurrentGeometry.CreateCylinderSurfaceConcept(name);
                }
                else
                {
                    cyl = new CylinderSurfaceConcept();
                    cyl.Name = name;
                }

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                Token nextToken = next.Tokens[0];
                CurveConcept baseCurve = null;
                if (nextToken.CommandType.Type == EnumCommandType.Base)
                {
                    nextToken = next.Tokens[1];
                    if (nextToken.TokenType == EnumTokenType.Curve)
                    {
                        // This lookup uses case-sensitive Equals, unlike FindCurve, so the base
                        // curve name must match its definition exactly.
                        baseCurve = this.CurrentGeometry.Curves.FirstOrDefault(x => x.Name.Equals(nextToken.Value));
                        if (baseCurve == null)
                            return ret;
                    }
                }
                else if (nextToken.CommandType.Type == EnumCommandType.Axis)
                {
                    // An Axis statement needs two points; otherwise that statement is returned as
                    // consumed.
                    if (next.Tokens.Count < 3)
                        return next;

                    var point = next.Tokens[1];
                    if (point != null && point.TokenType == EnumTokenType.Point3D)
                    {
                        cyl.AxisP1 = new Point3DS(point.DoubleList[0], point.DoubleList[1], point.DoubleList[2]);
                    }
                    point = next.Tokens[2];
                    if (point != null && point.TokenType == EnumTokenType.Point3D)
                    {
                        cyl.AxisP2 = new Point3DS(point.DoubleList[0], point.DoubleList[1], point.DoubleList[2]);
                    }

                    // By default the range runs from the start of the axis to its length, with
                    // MinValue null. Example: axis points (0,0,0) and (0,0,5) give MaxValue 5.
                    // Fourth and fifth tokens replace the minimum and the maximum.
                    Vector3DS vec = cyl.AxisP2 - cyl.AxisP1;
                    double len = vec.Length;
                    cyl.MinValue = null;
                    cyl.MaxValue = new LengthParameter(len);

                    if (next.Tokens.Count >= 4)
                    {
                        point = next.Tokens[3];
                        if (point != null)
                        {
                            cyl.MinValue = new LengthParameter(point.DoubleList[0]);
                        }
                    }

                    if (next.Tokens.Count >= 5)
                    {
                        point = next.Tokens[4];
                        if (point != null)
                        {
                            cyl.MaxValue = new LengthParameter(point.DoubleList[0]);
                        }
                    }
                }
                else
                {
                    // Create a temp curve
                    var curveDef = new Definition(this, EnumDefinitionType.Curve, name + "_BaseCurve");
                    curveDef.Statements.Add(next);
                    next = GetNextStatement(def, next);
                    curveDef.Statements.Add(next);
                    this.InitializeCurve(curveDef, curveDef.Statements[0], false, ParserOptions.IncludeCylinderSurface);
                    baseCurve = this.CurrentGeometry.Curves.FirstOrDefault(x => x.Name.Equals(curveDef.Name));
                    if (baseCurve == null)
                        return ret;

                    baseCurve.BuildGeometry();
                }

                ret = next;

                bool bUseRadiusDistance = false;
                next = GetNextStatement(def, next);
                if (next != null && next.Tokens[0].CommandType.Type == EnumCommandType.Form)
                {
                    nextToken = next.Tokens[1];
                    if (nextToken != null)
                    {
                        // The radius token has its leading 'R', '=' and space characters trimmed,
                        // and is parsed with the invariant culture. Example: "R=2.5" gives 2.5,
                        // while a malformed number throws FormatException.
                        if (nextToken.Value.StartsWith("R"))
                        {
                            double val = Double.Parse(nextToken.Value.TrimStart("R= ".ToCharArray()), CultureInfo.InvariantCulture);
                            cyl.Radius = val;
                            bUseRadiusDistance = true;
                        }
                    }
                    next = GetNextStatement(def, next);
                }

                if (next != null && next.Tokens[0].CommandType.Type == EnumCommandType.Close)
                {
                    // Close only sets IsClosed and moves on to the next statement.
                    cyl.IsClosed = true;
                    next = GetNextStatement(def, next);
                }
                
                // A given radius replaces any base curve read above with a circle generated around
                // the axis, so AxisP1 and AxisP2 must already be set.
                if( bUseRadiusDistance )
                {
                    baseCurve = CreateBaseCurveFromForm(name, cyl, ParserOptions.IncludeCylinderSurface);
                    baseCurve.BuildGeometry();
                }

                if (baseCurve == null)
                    return ret;
                cyl.BaseCurve = baseCurve;

                // The range statement needs at least three tokens, and its projection must match
                // the base curve's projection plane; otherwise the block ends before the range.
                if (next == null || next.Tokens.Count <= 2 || next.Tokens[0].CommandType.Type != EnumCommandType.In)
                    return ret;

                if (CommandType.GetProjection(next.Tokens[1].CommandType.Type) != baseCurve.ProjectionPlane)
                    return ret;

                // Three tokens give only a maximum, and four give both bounds. Example: "In X 10
                // 20" sets MinValue 10 and MaxValue 20.
                if (next.Tokens.Count == 3)
                {
                    cyl.MaxValue = new LengthParameter(next.Tokens[2].DoubleList[0]);
                    cyl.MinValue = null;
                }
                else if (next.Tokens.Count == 4)
                {
                    cyl.MinValue = new LengthParameter(next.Tokens[2].DoubleList[0]);
                    cyl.MaxValue = new LengthParameter(next.Tokens[3].DoubleList[0]);
                }

                ret = next;
                next = GetNextStatement(def, next);
                if (next == null)
                    return ret;

                if (next.Tokens[0].CommandType.Type == EnumCommandType.Out && next.Tokens.Count >= 2)
                {
                    cyl.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
                }
                ret = next;
            }
            return ret;
        }

        /// <summary>
        /// Builds a closed five-point curve on a circle of the cylinder's radius, in the plane
        /// through AxisP1 normal to the axis. The start and end points coincide and carry the same
        /// given tangent, so the loop closes smoothly, while the three points between them are
        /// slaves. The curve is added to the model only when doCreateConcept is true.
        /// </summary>
        private CurveConcept CreateBaseCurveFromForm(string cylinderName, SurfaceGeometryConcepts.CylinderSurfaceConcept cylinder, bool doCreateConcept)
        {
            CurveConcept ret;
            if (!doCreateConcept)
            {
                ret = new CurveConcept();
                ret.Name = cylinderName + "_BaseCurve";
            }
            else
            {
                ret = this.CurrentGeometry.CreateCurveConcept(cylinderName + "_BaseCurve");
            }

            ret.ProjectionPlane = EnumProjection.YZ; // Setting projection to proper plane (e.g. STR and so on...) will give problems during intersection calculation
            ret.CurvePlane = EnumProjection.YZ;
            ret.DoSortCurvePoints = new BoolParameter(false);
            ret.SideCode = EnumSideCode.MainFrame;

            Projection2D projection = new Projection2D();

            double radius = cylinder.Radius;

            Vector3DS direction = cylinder.AxisP2 - cylinder.AxisP1;
            direction.Normalize();
            // The local frame has its origin at AxisP1 and its local Z along the normalized axis,
            // so local X and Y span the circle's plane.
            projection.SetProjection((Point3D)cylinder.AxisP1, (Vector3D)direction, new Point3D());

            // Resulting points.
            Point3D p0 = projection.LocalToWorld.Transform(new Point3D(radius, 0, 0));
            Point3D p1 = projection.LocalToWorld.Transform(new Point3D(0, radius, 0));
            Point3D p2 = projection.LocalToWorld.Transform(new Point3D(-radius, 0, 0));
            Point3D p3 = projection.LocalToWorld.Transform(new Point3D(0, -radius, 0));
            
            //Resulting direction out of p0
            Vector3D direction1 = projection.LocalToWorld.Transform((Vector3DS)new Vector3D(0, 1, 0));

            var cuPoint1 = ret.CreateCurvePointConcept();
            cuPoint1.X = new LengthParameter(p0.X);
            cuPoint1.Y = new LengthParameter(p0.Y);
            cuPoint1.Z = new LengthParameter(p0.Z);
            cuPoint1.AngleInCode = EnumAngleCode.Free;
            cuPoint1.AngleOutCode = EnumAngleCode.VectorGiven;
            cuPoint1.DirectionOut = (Vector3DS)direction1;
            var cuPoint2 = ret.CreateCurvePointConcept();
            cuPoint2.X = new LengthParameter(p1.X);
            cuPoint2.Y = new LengthParameter(p1.Y);
            cuPoint2.Z = new LengthParameter(p1.Z);
            cuPoint2.AngleInCode = EnumAngleCode.Slave;
            cuPoint2.AngleOutCode = EnumAngleCode.Slave;
            var cuPoint3 = ret.CreateCurvePointConcept();
            cuPoint3.X = new LengthParameter(p2.X);
            cuPoint3.Y = new LengthParameter(p2.Y);
            cuPoint3.Z = new LengthParameter(p2.Z);
            cuPoint3.AngleInCode = EnumAngleCode.Slave;
            cuPoint3.AngleOutCode = EnumAngleCode.Slave;
            var cuPoint4 = ret.CreateCurvePointConcept();
            cuPoint4.X = new LengthParameter(p3.X);
            cuPoint4.Y = new LengthParameter(p3.Y);
            cuPoint4.Z = new LengthParameter(p3.Z);
            cuPoint4.AngleInCode = EnumAngleCode.Slave;
            cuPoint4.AngleOutCode = EnumAngleCode.Slave;
            var cuPoint5 = ret.CreateCurvePointConcept();
            cuPoint5.X = new LengthParameter(p0.X);
            cuPoint5.Y = new LengthParameter(p0.Y);
            cuPoint5.Z = new LengthParameter(p0.Z);
            cuPoint5.AngleInCode = EnumAngleCode.VectorGiven;
            cuPoint5.AngleOutCode = EnumAngleCode.Free;
            cuPoint5.DirectionIn = (Vector3DS)direction1;

            return ret;
        }

        /// <summary>
        /// Initialize facetted surface.
        /// </summary>
        private Statement InitializeFacetSurface(Definition def, Statement first)
        {
            // Reads up to 50 row statements after the header. Each is either a point row or a
            // Through row of planes, with at least three tokens. The first statement of another
            // kind stops the loop and is then checked for Out. When the definition ends inside the
            // loop, next falls back to the last row, so ret points at a statement that really
            // exists.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                SurfaceGeometryConcepts.FacetSurfaceConcept facet;
                if (ParserOptions.IncludeFacetSurface)
                {
                    // With facet surfaces excluded, the rows are still parsed into a detached
                    // concept.
                    facet = this.CurrentGeometry.CreateFacetSurfaceConcept(name);
                }
                else
                {
                    facet = new SurfaceGeometryConcepts.FacetSurfaceConcept();
                    facet.Name = name;
                }

                const int max = 50; // Sane count
                int i = 0;
                while (i < max)
                {
                    ++i;

                    if (next.Tokens[0].TokenType != EnumTokenType.Command || next.Tokens.Count <= 2 ||
                        (next.Tokens[0].CommandType.Type != EnumCommandType.FacetSurfaceRow &&
                         next.Tokens[0].CommandType.Type != EnumCommandType.Through))
                    {
                        break;
                    }

                    // Through rows build their points from plane intersections; point rows parse
                    // each token as a point.
                    if (next.Tokens[0].CommandType.Type == EnumCommandType.Through)
                    {
                        this.ParseFacetSurfaceThroughPlanes(facet, next);
                    }
                    else
                    {
                        this.ParseFacetSurfacePointRow(facet, next);
                    }

                    var last = next;
                    next = GetNextStatement(def, next);

                    if (next == null)
                    {
                        next = last;
                        break;
                    }
                }

                // The statement that ended the row loop is consumed as ret whether or not it is an
                // Out statement.
                if (next.Tokens[0].CommandType.Type == EnumCommandType.Out && next.Tokens.Count >= 2)
                {
                    facet.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
                }

                ret = next;
            }

            return ret;
        }

        /// <summary>
        /// Initialize connection surface.
        /// </summary>
        private Statement InitializeConnectionSurface(Definition def, Statement first)
        {
            // Works like InitializeFacetSurface, but each row is a Base statement naming a curve,
            // whose geometry points fill one facet row, with up to 50 rows.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                SurfaceGeometryConcepts.FacetSurfaceConcept facet;
                if (ParserOptions.IncludeConnectionSurface)
                {
                    facet = this.CurrentGeometry.CreateFacetSurfaceConcept(name);
                }
                else
                {
                    facet = new SurfaceGeometryConcepts.FacetSurfaceConcept();
                    facet.Name = name;
                }

                const int max = 50; // Sane count
                int i = 0;
                while (i < max)
                {
                    ++i;
                    if (next.Tokens[0].TokenType != EnumTokenType.Command || next.Tokens.Count <= 1 ||
                        next.Tokens[0].CommandType.Type != EnumCommandType.Base)
                    {
                        break;
                    }

                    this.ParseFacetSurfaceBaseCurveRow(facet, next);
                    var last = next;

                    next = GetNextStatement(def, next);

                    if (next == null)
                    {
                        next = last;
                        break;
                    }
                }

                if (next.Tokens[0].CommandType.Type == EnumCommandType.Out && next.Tokens.Count >= 2)
                {
                    facet.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
                }

                ret = next;
            }

            return ret;
        }

        /// <summary>
        /// Initialize room.
        /// </summary>
        private Statement InitializeRoom(Definition def, Statement first)
        {
            // The room name comes from the header token itself, not from def.Name. Any further
            // header tokens are joined into the description without separators. After a Limits or
            // Reflect statement, every remaining statement of the definition is read as a
            // manipulation until one of them fails.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = first.Tokens[1].Value;
                string description = "";
                if (first.Tokens.Count > 2)
                {
                    for (int i = 2; i < first.Tokens.Count; i++)
                    {
                        description += first.Tokens[i].OrginalText;
                    }
                }

                CellConcept cell;
                // Excluded rooms are still parsed into a detached cell, so their statements are
                // consumed the same way.
                if (ParserOptions.IncludeRooms)
                {
                    cell = this.CurrentGeometry.CreateCellConcept(name);
                }
                else
                {
                    cell = new CellConcept();
                    cell.Name = name;
                }
                cell.Description = description;
                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    return ret;

                // A failed limit or reflection setup returns the header, so the dispatcher goes on
                // with the statements after it.
                if (next.Tokens[0].CommandType.Type == EnumCommandType.Limits)
                {
                    if (!this.BuildRoomLimits(cell.Room, next))
                        return ret;
                }
                else if (next.Tokens[0].CommandType.Type == EnumCommandType.Reflect)
                {
                    if (next.Tokens.Count <= 1)
                        return ret;

                    if (!this.InitializeRoomReflection(cell.Room, next))
                        return ret;
                }

                bool bSuccess = true;
                Statement last = next;
                next = GetNextStatement(def, next);
                // The loop consumes the rest of the definition. Empty statements and unknown
                // commands are passed over, and last tracks the final statement read.
                while (next != null && bSuccess)
                {
                    if (next.Tokens.Count == 0)
                    {
                        last = next;
                        next = this.GetNextStatement(def, next);
                        continue;
                    }
                    var token = next.Tokens[0];

                    if (token.CommandType != null)
                    {
                        switch (token.CommandType.Type)
                        {
                            case EnumCommandType.Reflect:
                                bSuccess = this.InitializeReflect(cell.Room, next);
                                break;
                            case EnumCommandType.Symmetric:
                                bSuccess = this.InitializeMirror(cell.Room, next);
                                break;
                            case EnumCommandType.Reduct:
                                bSuccess = this.InitializeReduct(cell.Room, next);
                                break;
                            case EnumCommandType.Add:
                                bSuccess = this.InitializeAdd(cell.Room, next);
                                break;
                            default:
                                break;
                        }
                    }
                    last = next;
                    next = this.GetNextStatement(def, next);
                }

                // A failed manipulation returns the header rather than the last statement.
                if (!bSuccess)
                    return ret;

                ret = last;
            }

            return ret;
        }

        /// <summary>
        /// Create limits to a room
        /// </summary>
        /// <param name="room">Room</param>
        /// <param name="first">the statement to analyses for limits</param>
        /// <returns>True if succeeds</returns>
        private bool BuildRoomLimits(Room room, Statement first)
        {
            // Every token after the command is a possible limit. Surface-like geometry tokens (not
            // rooms) that resolve by name add surface limits, and single values add value limits,
            // while other tokens and unknown names are ignored. Success means the room ends with
            // at least one limit.
            if (first.Tokens.Count <= 1)
                return false;

            for (int i = 1; i < first.Tokens.Count; i++)
            {
                Token token = first.Tokens[i];
                if (TokenTypeClass.TokenIsGeometryObject(token) && token.TokenType !=EnumTokenType.Room)
                {
                    var surface = FindSurface(first.Tokens[i].Value)?.Surface;
                    if (surface == null)
                        continue;

                    room.AddSurfaceLimit(surface);
                }
                else if (token.TokenType == EnumTokenType.DoubleValue && token.DoubleList.Count == 1)
                {
                    room.AddSurfaceLimit(token.DoubleList[0]);
                }
                else
                {
                    continue;
                }
            }

            return room.Limits.Count > 0;
        }

        /// <summary>
        /// The referenced room is looked up in a freshly rebuilt geometry part. It must therefore
        /// come from an earlier definition, or the reflection fails. Its limits are copied, and the
        /// room is flagged as reflected.
        /// </summary>
        private bool InitializeRoomReflection(Room room, Statement first)
        {
            if (first.Tokens.Count <= 1)
                return false;

            Room refRoom;
            if (!this.CurrentGeometry.RebuildGeometryPart().FindRoom(first.Tokens[1].Value, out refRoom))
                return false;

            room.IsReflected = true;
            room.CopyLimitsFrom(refRoom);
            return true;
        }

        /// <summary>
        /// The statement's content is not read. A temporary reflected cell is added to the model
        /// and attached as a manipulation. Temporary cells are removed again at the end of
        /// BuildGeometryFromDefinitions.
        /// </summary>
        private bool InitializeReflect(Room room, Statement first)
        {
            // Reflect does not rely on an existing room
            var aroom = this.CurrentGeometry.CreateCellConcept("TempRoom");
            aroom.Room.IsTemporary = true;
            aroom.Room.IsReflected = true;
            room.RoomManipulations.Add(aroom.Room);

            return true;
        }

        /// <summary>
        /// Works like InitializeReflect, but the temporary cell is flagged symmetric instead of
        /// reflected.
        /// </summary>
        private bool InitializeMirror(Room room, Statement first)
        {
            var aroom = this.CurrentGeometry.CreateCellConcept("TempRoom");
            aroom.Room.IsTemporary = true;
            aroom.Room.IsSymmetric = true;
            room.RoomManipulations.Add(aroom.Room);

            return true;
        }

        /// <summary>
        /// With exactly two tokens, the reduction is an existing room found by name. With more, a
        /// temporary room is built from the listed limits. Either way the room used is flagged
        /// IsReduction, including an existing named room.
        /// </summary>
        private bool InitializeReduct(Room room, Statement first)
        {
            if (first.Tokens.Count <= 1)
                return false;

            Room refRoom;
            if (first.Tokens.Count == 2)
            {
                if (!this.CurrentGeometry.RebuildGeometryPart().FindRoom(first.Tokens[1].Value, out refRoom))
                    return false;
            }
            else
            {
                var newRoom = this.CurrentGeometry.CreateCellConcept("TempRoom");
                newRoom.Room.IsTemporary = true;
                if (!this.BuildRoomLimits(newRoom.Room, first))
                {
                    return false;
                }

                refRoom = newRoom.Room;
            }

            room.RoomManipulations.Add(refRoom);
            refRoom.IsReduction = true;

            return true;
        }

        /// <summary>
        /// At least two tokens must follow the command. The added volume is always a temporary room
        /// built from those limits.
        /// </summary>
        private bool InitializeAdd(Room room, Statement first)
        {
            if (first.Tokens.Count <= 2)
            {
                return false;
            }

            var aroom = this.CurrentGeometry.CreateCellConcept("TempRoom");
            aroom.Room.IsTemporary = true;
            if (!this.BuildRoomLimits(aroom.Room, first))
            {
                return false;
            }

            room.RoomManipulations.Add(aroom.Room);
            aroom.Room.IsAdd = true;

            return true;
        }

        /// <summary>
        /// Build the geometry for a room.
        /// </summary>
        private void BuildRoom(Definition def)
        {
            // Finds the first cell descendant whose name matches exactly (case-sensitive) and
            // builds it. An unknown name does nothing.
            var room = this.CurrentGeometry.GetDescendants<CellConcept>().FirstOrDefault(x => x.Name.Equals(def.Name));
            room?.BuildGeometry();
        }

        /// <summary>
        /// The SURFACE_OBJECTS command defines objects which has owners
        /// </summary>
        private Statement InitializeSurfaceObject(Definition def, Statement first)
        {
            // After the header, an In statement gives the owner and its limits, and a Reflect
            // statement gives a mirrored copy of another surface. The object is added to the model
            // only when ParserOptions.IncludeSurfaceObject is set.
            Statement ret = first;
            if (first.Tokens.Count > 1)
            {
                first.Tokens[1].TokenType = EnumTokenType.Variable;
                var name = def.Name;

                var next = GetNextStatement(def, first);
                if (next == null)
                    return ret;

                SurfaceObjectConcept surfaceObj;
                if (ParserOptions.IncludeSurfaceObject)
                {
                    surfaceObj = this.CurrentGeometry.CreateSurfaceObjectConcept(name);
                }
                else
                {
                    surfaceObj = new SurfaceObjectConcept();
                    surfaceObj.Name = name;
                }
                
                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    return ret;

                if (next.Tokens[0].CommandType.Type == EnumCommandType.In)
                {
                    // Limit parsing consumes both the In statement and the following Limits
                    // statement, and returns the last of them.
                    next = this.ParseSurfaceObjectLimits(def, surfaceObj, next);
                }
                else if (next.Tokens[0].CommandType.Type == EnumCommandType.Reflect)
                {
                    this.ParseSurfaceReflection(surfaceObj, next);
                }

                ret = next;
            }

            return ret;
        }

        /// <summary>
        /// Parse and add limits for a SurfaceObject.
        /// </summary>
        private Statement ParseSurfaceObjectLimits(Definition def, SurfaceObjectConcept surfObj, Statement next)
        {
            // Needs "In <owner>" with exactly two tokens and an owner that already exists,
            // followed by a Limits statement. Any failure returns the statement reached so far and
            // leaves the object without a definition.
            if (next.Tokens.Count != 2)
                return next;

            // See if there is an id for the owner surface
            SurfaceConceptBase owner = this.FindSurface(next.Tokens[1].Value);
            if (owner == null)
                return next;

            next = this.GetNextStatement(def, next);
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return next;
            if (next.Tokens[0].CommandType.Type != EnumCommandType.Limits)
                return next;

            if (next.Tokens.Count <= 1)
                return next;

            var mlimit = new OwnerLimitsSurfaceObjectDefinition() { Owner = owner };
            surfObj.Definition = mlimit;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                // A plain surface token becomes a LessThan limit on the Y plane.
                if (token.TokenType == EnumTokenType.Surface)
                {
                    SurfaceConceptBase limit = this.FindSurface(next.Tokens[i].Value);
                    if (limit != null)
                    {
                        mlimit.CreateSurfaceLimit(limit, GeometryRestrictions.LessThan, EnumIntersectPlane.Y);
                    }
                }
                else if (token.TokenType == EnumTokenType.Limit)
                {
                    // A limit token with a reference limits against that surface, with the token's
                    // own restriction and axis. Without a reference, a limit value becomes a
                    // positional limit.
                    if (token.RefToken != null)
                    {
                        //Takes the reference to the limit (X100.Z0)
                        SurfaceConceptBase limmit = this.FindSurface(next.Tokens[i].RefToken.Value);
                        if (limmit != null)
                        {
                            mlimit.CreateSurfaceLimit(limmit, token.LimitRestriction, token.LimitAxis);
                        }
                    }
                    else
                    {
                        //If this is actualy a single point reference. must take that reference instead..
                        if (token.LimitValue != null)
                        {
                            mlimit.CreateSurfaceLimit(new LengthParameter(token.LimitValue.Value), token.LimitRestriction, token.LimitAxis);    
                        }
                    }

                }
            }
            return next;
        }

        /// <summary>
        /// Sets the curve side condition from the parsed token.
        /// </summary>
        private void SetSideCondition(CurveConcept scurve, Token token)
        {
            // Token types not listed leave the side code as it was. A tangent side code also
            // stores the tangent value and axis.
            switch (token.TokenType)
            {
                case EnumTokenType.SideCodeMainFrame:
                    scurve.SideCode = EnumSideCode.MainFrame;
                    break;
                case EnumTokenType.SideCodePlane:
                    scurve.SideCode = EnumSideCode.Plane;
                    break;
                case EnumTokenType.KnuckleLine:
                    scurve.SideCode = EnumSideCode.KnuckleLine;
                    break;
                case EnumTokenType.KnuckleLineFreeIn:
                    scurve.SideCode = EnumSideCode.KnuckleLineFreeIn;
                    break;
                case EnumTokenType.SideCodeTangent:
                    scurve.SideCode = EnumSideCode.Tangent;
                    scurve.SideTangentValue = new LengthParameter(token.TangentValue);
                    scurve.SideTangentAxis = token.TangentAxis;
                    break;
            }
        }

        /// <summary>
        /// Parse the comming statement as a projection plane that will referenced curves will be projected to
        /// if the plane is a plane object. If keyword Plane is followed then the rest is to position the plane.
        /// </summary>
        private void ParseProjectionPlane(CurveConcept scurve, Statement next)
        {
            // A plane token only links the curve to an existing named plane, and no inline plane
            // is created. Otherwise an inline location plane is built from an optional axis
            // command, points, a value or curve intersections.
            int start = 1;
            var token = next.Tokens[1];

            if (token.TokenType == EnumTokenType.Plane)
            {
                if (token.RefToken != null)
                {
                    var plane = this.FindPlane(token.RefToken.Value);
                    if (plane != null)
                    {
                        scurve.GeneralLocationPlane = plane;
                    }
                }
                
                return;
            }

            // Build inline plane
            SurfaceGeometryConcepts.PlaneObjectConcept aplane = scurve.CreateInlineLocationPlane();
            if (token.TokenType == EnumTokenType.Command)
            {
                if (token.CommandType.Type == EnumCommandType.X ||
                    token.CommandType.Type == EnumCommandType.Y ||
                    token.CommandType.Type == EnumCommandType.Z)
                {
                    aplane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                    start = 2;
                    aplane.Axis = SProjectionHelper.ToEnumIntersection(token.CommandType.Type);
                }
            }
            else if (token.TokenType == EnumTokenType.Point3D && (next.Tokens.Count - start) == 2 &&
                     token.DoubleList.Count == 3)
            {
                if (double.IsNaN(token.DoubleList[0]))
                {
                    aplane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                    aplane.Axis = EnumIntersectPlane.X;
                }
                else if (double.IsNaN(token.DoubleList[1]))
                {
                    aplane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                    aplane.Axis = EnumIntersectPlane.Y;
                }
                else if (double.IsNaN(token.DoubleList[2]))
                {
                    aplane.PlaneType = EnumPlaneType.ParallelAxisTwoPoints;
                    aplane.Axis = EnumIntersectPlane.Z;
                }
            }

            for (int i = start; i < next.Tokens.Count; i++)
            {
                token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Point3D || token.TokenType == EnumTokenType.Point2D)
                {
                    aplane.SetPoint3D(token.DoubleList);
                }
                else if (token.TokenType == EnumTokenType.DoubleValue)
                {
                    // A value makes the inline plane an axis plane at that value.
                    aplane.PlaneType = EnumPlaneType.IntersectAxis;
                    aplane.PlaneValue = new LengthParameter(token.DoubleList[0]);
                }
                else if (token.TokenType == EnumTokenType.Intersection)
                {
                    // Build == curve intection for the plane
                    var pp = aplane.CreatePoint();
                    CurveConcept introCurve = null;
                    if (token.RefToken != null)
                    {
                        introCurve = this.FindCurve(token.RefToken.Value);
                    }

                    if (introCurve != null)
                    {
                        if (token.CommandTypeIn == EnumCommandType.Dp)
                        {
                            var defPoint = new CurvePointIndexPointDefinition();
                            pp.DefinitionProperty.Value = defPoint;
                            defPoint.Curve = introCurve;
                            defPoint.ReferenceType = EnumPointIndexReferenceType.None;
                            defPoint.Index = (int) token.CommandValue;
                        }
                        else if (token.CommandTypeIn == EnumCommandType.Rp)
                        {
                            var defPoint = new CurvePointIndexPointDefinition();
                            pp.DefinitionProperty.Value = defPoint;
                            defPoint.Curve = introCurve;
                            defPoint.ReferenceType = EnumPointIndexReferenceType.RoundPoint;
                            defPoint.Index = (int) token.CommandValue;
                        }
                        else if (token.IntersectPlane == EnumIntersectPlane.CurveCurve)
                        {
                            if (token.RefToken2 != null)
                            {
                                var introCurve2 = this.FindCurve(token.RefToken2.Value);
                                if (introCurve2 != null)
                                {
                                    var defPoint = new TwoCurvesPointDefinition();
                                    pp.DefinitionProperty.Value = defPoint;
                                    defPoint.Curve1 = introCurve;
                                    defPoint.Curve2 = introCurve2;
                                    if (token.IntersectRestriction != EnumIntersectPlane.Undefined)
                                    {
                                        defPoint.AxisValue = new LengthParameter(token.IntersectValue);
                                        defPoint.AxisType = token.IntersectRestriction;
                                        defPoint.AxisAsign = token.IntersectAsign;
                                    }
                                }
                            }
                            else
                            {
                                var defPoint = new CurveAxisPointDefinition();
                                pp.DefinitionProperty.Value = defPoint;
                                defPoint.Curve = introCurve;
                                defPoint.AxisValue = new LengthParameter(token.IntersectValue);
                                defPoint.AxisType = token.IntersectPlane;
                                defPoint.AxisAsign = token.IntersectAsign;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adjust a statement for a surface.
        /// </summary>
        /// <param name="surface">
        /// The surface to update.
        /// </param>
        /// <param name="next">
        /// The statement
        /// </param>
        private void ParseSurfaceFrom(SurfaceConcept surface, Statement next)
        {
            throw new Exception("Error! Not supported:\\n" + next.Lines[0].Statements[0]);
        }

        /// <summary>
        /// Adjust a surface to refer to curves.
        /// </summary>
        /// <param name="surface">
        /// The surface to update.
        /// </param>
        /// <param name="next">
        /// The statement.
        /// </param>
        private void ParseSurfaceCurves(SurfaceConcept surface, Statement next)
        {
            // Curves are added in token order. Names that do not resolve are skipped, so the
            // surface may list fewer curves than the statement.
            ThroughCurvesSurfaceDefinition def = new ThroughCurvesSurfaceDefinition();
            surface.Definition = def;

            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Curve)
                {
                    var curve = this.FindCurve(token.Value);
                    if (curve != null)
                    {
                        def.Curves.Add(curve);
                    }
                }
            }
        }

        /// <summary>
        /// Parse a reflection command.
        /// </summary>
        /// <param name="surface">
        /// The surface holding the reflection.
        /// </param>
        /// <param name="next">
        /// The statement
        /// </param>
        private void ParseSurfaceReflection(SurfaceConcept surface, Statement next)
        {
            // The reflection defaults to the Y axis at value 0. Only a surface-kind token that
            // resolves by name sets the source surface.
            ReflectSurfaceDefinition def = new ReflectSurfaceDefinition();
            surface.Definition = def;

            def.Axis = EnumIntersectPlane.Y;
            def.AxisValue = new LengthParameter(0.0);

            if (next.Tokens.Count < 2)
                return;

            var token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Surface || token.TokenType == EnumTokenType.SurfaceObject ||
                token.TokenType == EnumTokenType.FacetSurface || token.TokenType == EnumTokenType.Plane ||
                token.TokenType == EnumTokenType.ConnectionSurface)
            {
                var srf = this.FindSurface(token.Value);
                if (srf != null)
                {
                    def.Surface = srf;
                }
            }
        }

        /// <summary>
        /// Parse a reflection command.
        /// </summary>
        private void ParseSurfaceReflection(SurfaceObjectConcept surface, Statement next)
        {
            // The same as the SurfaceConcept overload, but it fills a surface-object reflection
            // definition.
            ReflectSurfaceObjectDefinition def = new ReflectSurfaceObjectDefinition();
            surface.Definition = def;

            def.Axis = EnumIntersectPlane.Y;
            def.AxisValue = new LengthParameter(0.0);

            if (next.Tokens.Count < 2)
                return;

            var token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Surface || token.TokenType == EnumTokenType.SurfaceObject ||
                token.TokenType == EnumTokenType.FacetSurface || token.TokenType == EnumTokenType.Plane ||
                token.TokenType == EnumTokenType.ConnectionSurface)
            {
                var srf = this.FindSurface(token.Value);
                if (srf != null)
                {
                    def.Surface = srf;
                }
            }
        }

        #region SurfaceSurfaces

        /// <summary>
        /// Parses a combine command.
        /// </summary>
        private void ParseSurfaceSurfaces(SurfaceConcept combSurf, Statement next)
        {
            // Each resolvable geometry-object token adds a surface entry. A Transformation token
            // right after it sets that entry's axis, vector and type. Example: in "S1 S2
            // <transformation>", only S2 is transformed.
            CombineSurfacesSurfaceDefinition def = new CombineSurfacesSurfaceDefinition();
            combSurf.Definition = def;

            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (TokenTypeClass.TokenIsGeometryObject(token))
                {
                    var srf = this.FindSurface(token.Value);
                    if (srf != null)
                    {
                        var surfTrans = new SurfaceTransformedConcept() { Surface = srf, Axis = EnumIntersectPlane.Undefined, Modification = EnumTransformationType.Undefined};
                        def.Surfaces.Add(surfTrans);

                        // See if there is a translation or transformation
                        if (i < next.Tokens.Count - 1)
                        {
                            var next2 = next.Tokens[i + 1];
                            if (next2.TokenType == EnumTokenType.Transformation)
                            {
                                surfTrans.Axis = next2.TransformationData.Axis;
                                surfTrans.ValueX = new LengthParameter(next2.TransformationData.TransformationVector.X);
                                surfTrans.ValueY = new LengthParameter(next2.TransformationData.TransformationVector.Y);
                                surfTrans.ValueZ = new LengthParameter(next2.TransformationData.TransformationVector.Z);
                                surfTrans.Modification = next2.TransformationData.Type;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Parse the comming statement as projection points that referenced curves will be projected unto
        /// when the plane is not defined a a plane object.
        /// </summary>
        private void ParseProjectionPoints(CurveConcept scurve, Statement next)
        {
            // Walks the tokens with carried state. An angle token sets the out angle of the
            // current point and keeps the token, so the next point receives the in angle. A
            // command token updates the current point's out rounding and then its in rounding.
            // Once a knuckle marker appears, every later point becomes free on both sides.
            Token lastTokenIoO = null;
            Token lastCommandToken = null;
            ProjectionPointConcept lastProjectionPointConcept = null;
            bool bKnuckles = false;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.KnucklePoints)
                {
                    bKnuckles = true;
                }
                else if (token.DoubleList != null || token.TokenType == EnumTokenType.Intersection ||
                         token.TokenType == EnumTokenType.RefPoint)
                {
                    lastProjectionPointConcept = scurve.CreateProjectionPointConcept();
                    ParsePointDefinitionFromToken(token, lastProjectionPointConcept, false);
                }
                else if (token.TokenType == EnumTokenType.AngleInOut)
                {
                    lastTokenIoO = token;
                    if (lastProjectionPointConcept != null)
                    {
                        lastProjectionPointConcept.AngleOut = new LengthParameter(token.AngleOut);
                        lastProjectionPointConcept.AngleOutCode = token.AngleOutCode;
                        // Clearing the current point makes the kept angle token apply only to the
                        // next point created.
                        lastProjectionPointConcept = null;
                    }
                }
                else if (token.TokenType == EnumTokenType.Command)
                {
                    lastCommandToken = token;
                    if (lastProjectionPointConcept != null)
                    {
                        UpdateSPointCommand(lastProjectionPointConcept, lastCommandToken, false);
                    }
                }

                if (lastProjectionPointConcept != null)
                {
                    if (lastCommandToken != null)
                    {
                        UpdateSPointCommand(lastProjectionPointConcept, lastCommandToken, true);
                        lastCommandToken = null;
                    }
                    if (lastTokenIoO != null)
                    {
                        lastProjectionPointConcept.AngleIn = new LengthParameter(lastTokenIoO.AngleIn);
                        lastProjectionPointConcept.AngleInCode = lastTokenIoO.AngleInCode;
                        lastTokenIoO = null;
                    }

                    if (bKnuckles)
                    {
                        lastProjectionPointConcept.AngleInCode = EnumAngleCode.Free;
                        lastProjectionPointConcept.AngleOutCode = EnumAngleCode.Free;
                    }
                }
            }
        }

        /// <summary>
        /// Parse the comming statement as curve points and use the concepts to create points.
        /// </summary>
        private void ParseCurvePoints(CurveConcept scurve, Statement next)
        {
            // "As <curve>" makes this curve reuse another curve's projection points, and nothing
            // else is parsed. Otherwise tokens are pre-processed for vector notation and then read
            // like projection points, with extra sorting markers and direction vectors.
            Token lastTokenIoO = null;
            Token lastCommandToken = null;
            CurvePointConcept lastCurvePointConcept = null;
            bool bKnuckles = false;
            // Special case for a multiplane curve defined as another curve.
            if (next.Tokens[1].TokenType == EnumTokenType.Command && next.Tokens[1].CommandType.Type == EnumCommandType.As)
            {
                var reference =this.FindCurve(next.Tokens[2].Value);
                if (reference == null)
                    return;
                scurve.ProjectionPointsAsOnCurve = reference;
                return;
            }

            // Frame-spacing mode is switched on for the whole statement when any coordinate token
            // uses frame spacings.
            bool bIsUsingFrameSpacings = false;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.DoubleList != null && token.IsUsingFrameSpacings)
                    bIsUsingFrameSpacings = true;
            }

            var goToNextToken = PreProcessCurvePointTokens(scurve, next);

            foreach (var token in goToNextToken)
            {
                if (token.TokenType == EnumTokenType.SkipSorting)
                {
                    scurve.DoSortCurvePoints = new BoolParameter(false);
                }
                else if (token.TokenType == EnumTokenType.BestFitSorting)
                {
                    scurve.SortCriterion = EnumSortCriterion.BestFit;
                }
                else if (token.TokenType == EnumTokenType.BestFitSortingKeepEnds)
                {
                    scurve.SortCriterion = EnumSortCriterion.BestFitKeepEnds;
                }
                else if (token.TokenType == EnumTokenType.KnucklePoints)
                {
                    bKnuckles = true;
                }
                else if (token.DoubleList != null || token.TokenType == EnumTokenType.Intersection ||
                         token.TokenType == EnumTokenType.RefPoint || token.TokenType == EnumTokenType.Curve)
                {
                    lastCurvePointConcept = scurve.CreateCurvePointConcept();
                    ParsePointDefinitionFromToken(token, lastCurvePointConcept, bIsUsingFrameSpacings);
                }
                else if (token.TokenType == EnumTokenType.AngleInOut)
                {
                    lastTokenIoO = token;
                    if (lastCurvePointConcept != null)
                    {
                        lastCurvePointConcept.AngleOut = new LengthParameter(token.AngleOut);
                        lastCurvePointConcept.DirectionOut = new Vector3DS(lastTokenIoO.VectorOut.X
                            ,lastTokenIoO.VectorOut.Y, lastTokenIoO.VectorOut.Z);
                        lastCurvePointConcept.AngleOutCode = token.AngleOutCode;
                        lastCurvePointConcept = null;
                    }
                }
                else if (token.TokenType == EnumTokenType.Command)
                {
                    lastCommandToken = token;
                    // A command whose text ends in '/' drops the current point, so its rounding is
                    // not applied to any point already read.
                    if (token.Value.EndsWith("/")) //This was a pure ROUNDIN or ROUND test
                    {
                        lastCurvePointConcept = null;
                    } else if (lastCurvePointConcept != null)
                    {
                        UpdateSPointCommand(lastCurvePointConcept, lastCommandToken, false);
                    }
                }

                if (lastCurvePointConcept != null)
                {
                    if (lastCommandToken != null)
                    {
                        UpdateSPointCommand(lastCurvePointConcept, lastCommandToken, true);
                        lastCommandToken = null;
                    }
                    if (lastTokenIoO != null)
                    {
                        lastCurvePointConcept.AngleIn = new LengthParameter(lastTokenIoO.AngleIn);
                        lastCurvePointConcept.DirectionIn = new Vector3DS(lastTokenIoO.VectorIn.X
                            ,lastTokenIoO.VectorIn.Y, lastTokenIoO.VectorIn.Z);
                        lastCurvePointConcept.AngleInCode = lastTokenIoO.AngleInCode;
                        lastTokenIoO = null;
                    }
                    if (bKnuckles)
                    {
                        lastCurvePointConcept.AngleInCode = EnumAngleCode.Free;
                        lastCurvePointConcept.AngleOutCode = EnumAngleCode.Free;
                    }

                }
            }
        }

        private static IEnumerable<Token> PreProcessCurvePointTokens(CurveConcept scurve, Statement next)
        {
            var ret = new List<Token>();

            var count = next.Tokens.Count;
            var star = (Token)null;
            var slash = (Token)null;
            var dp = (Token)null;
            var start = 1;
            for (int i = 1; i < count; i++)
            {
                Token token = next.Tokens[i];
                // A skip-sorting marker in first position is passed on as is, and "start" moves so
                // that the first coordinate after it still counts as a start point.
                if (i == 1 && token.TokenType == EnumTokenType.SkipSorting)
                {
                    ret.Add(token);
                    start = 2;
                }
                else if (token.Value == "/" && scurve.CurvePlane == EnumProjection.YZ && star == null)
                {
                    slash = token;
                    if (dp != null)
                    {
                        ret.Add(dp);
                        dp = null;
                    }
                }
                else if (token.Value == "/*" && token.TokenType == EnumTokenType.AngleInOut && scurve.CurvePlane == EnumProjection.YZ && star == null)
                {
                    slash = token;
                    star = token;
                    if (dp != null)
                    {
                        ret.Add(dp);
                        dp = null;
                    }
                }
                else if (token.Value == "*" && (token.TokenType == EnumTokenType.Undefined ||
                                      token.TokenType == EnumTokenType.SkipSorting) && scurve.CurvePlane == EnumProjection.YZ)
                {
                    star = token;
                    if (dp != null)
                    {
                        ret.Add(dp);
                        dp = null;
                    }
                }
                else if (token.Value == "/" && scurve.CurvePlane == EnumProjection.YZ && dp?.DoubleList != null && dp.DoubleList.Count == 3)
                {
                    token.VectorIn = new Vector3D(dp.DoubleList[0],dp.DoubleList[1],dp.DoubleList[2]);
                    token.AngleInCode = star != null ? EnumAngleCode.VectorDirectionGiven : EnumAngleCode.VectorGiven;
                    star = null;
                    dp = null;
                    ret.Add(token);
                }
                else if (token.DoubleList != null)
                {
                    if (dp != null)
                    {
                        ret.Add(dp);
                        dp = null;
                    }
                    // Example: [P1, /, V, P2] gives [P1, slash carrying out-vector V, P2], because
                    // P1 is the start, V follows a pending slash, and P2 is the end.
                    if (i == start || i == count - 1)
                    {
                        // Start or end - add as is
                        ret.Add(token);
                    }
                    else if (slash != null)
                    {
                        // not start or end - slash means that this is an out value
                        slash.TokenType = EnumTokenType.AngleInOut;
                        slash.AngleOutCode = star != null ? EnumAngleCode.VectorDirectionGiven : EnumAngleCode.VectorGiven;
                        slash.VectorOut = new Vector3D(token.DoubleList[0],token.DoubleList[1], token.DoubleList[2]);
                        if (star != null)
                        {
                            star.TokenType = EnumTokenType.AngleInOut;
                        }
                        ret.Add(slash);
                        star = null;
                        slash = null;
                    }
                    else
                    {
                        // this token has to be the start of the next set
                        // wait for it
                        dp = token;
                    }
                }
                else
                {
                    // Any other token first flushes a held coordinate as a normal point, then
                    // clears the slash and star state and is passed on unchanged.
                    if (dp != null)
                    {
                        ret.Add(dp);
                        dp = null;
                    }
                    star = null;
                    slash = null;
                    ret.Add(token);
                }
            }

            return ret;
        }

        /// <summary>
        /// Coordinates are set through the parent curve, so a point whose parent is not a
        /// CurveConcept is left unchanged.
        /// </summary>
        private static void ParseDoubleListDefintionForCurvePoints(List<double> doubleList, CurvePointConcept scurvepoint)
        {
            (scurvepoint.GetParent() as CurveConcept)?.SetInitialCurvePointCoordinates(scurvepoint, doubleList);
        }

        private static void ParseDoubleListDefintionForProjectionPoints(List<double> doubleList, ProjectionPointConcept scurvepoint)
        {
            (scurvepoint.GetParent() as CurveConcept)?.SetInitialProjectionPointCoordinates(scurvepoint, doubleList);
        }

        /// <summary>
        /// Adds value or definition to the CurvePointConcept based on the token found.
        /// </summary>
        private void ParsePointDefinitionFromToken(Token token, PointConcept scurvepoint, bool useFrameTableForIntersection)
        {
            // Fills one point from one token. Coordinates go through the parent curve for curve
            // and projection points, and straight into plain points that have exactly three
            // values. Intersections become curve-based definitions, a curve name marks a point on
            // that curve, and a reference point links to it. A "name(x+1,…)" form on a plain point
            // sets offset expressions.
            if (scurvepoint == null)
                return;

            // if the token contains doubles it must be set
            if (token.DoubleList != null)
            {
                if (scurvepoint is ProjectionPointConcept)
                {
                    ParseDoubleListDefintionForProjectionPoints(token.DoubleList, scurvepoint as ProjectionPointConcept);
                }
                else if (scurvepoint is CurvePointConcept)
                {
                    ParseDoubleListDefintionForCurvePoints(token.DoubleList, scurvepoint as CurvePointConcept);
                }
                else if (token.DoubleList.Count == 3)
                {
                    scurvepoint.SetPoint(token.DoubleList[0], token.DoubleList[1], token.DoubleList[2]);
                }
            }
            else if (token.TokenType == EnumTokenType.Intersection)
            {
                CurveConcept introCurve = null; // Object referenced
                if (token.RefToken != null)
                {
                    introCurve = this.FindCurve(token.RefToken.Value);
                }

                // An intersection without a resolvable first curve leaves the point without a
                // definition.
                if (introCurve == null)
                    return;

                if (token.CommandTypeIn == EnumCommandType.Dp)
                {
                    CurvePointIndexPointDefinition defPoint = new CurvePointIndexPointDefinition();
                    scurvepoint.Definition = defPoint;
                    defPoint.Curve = introCurve;
                    defPoint.ReferenceType = EnumPointIndexReferenceType.None;
                    defPoint.Index = (int)token.CommandValue;
                }
                else if (token.CommandTypeIn == EnumCommandType.Rp)
                {
                    CurvePointIndexPointDefinition defPoint = new CurvePointIndexPointDefinition();
                    scurvepoint.Definition = defPoint;
                    defPoint.Curve = introCurve;
                    defPoint.ReferenceType = EnumPointIndexReferenceType.RoundPoint;
                    defPoint.Index = (int)token.CommandValue;
                }
                else if (token.IntersectPlane == EnumIntersectPlane.CurveCurve)
                {
                    if (token.RefToken2 == null)
                        return;

                    // In a curve-curve intersection, the second reference may name a point instead
                    // of a curve, which gives a point-reference definition on the first curve.
                    var introCurve2 = this.FindCurve(token.RefToken2.Value);
                    if (introCurve2 != null)
                    {
                        TwoCurvesPointDefinition defPoint = new TwoCurvesPointDefinition();
                        scurvepoint.Definition = defPoint;
                        defPoint.Curve1 = introCurve;
                        defPoint.Curve2 = introCurve2;
                        if (token.IntersectRestriction != EnumIntersectPlane.Undefined)
                        {
                            defPoint.AxisValue = new LengthParameter(token.IntersectValue);
                            defPoint.AxisType = token.IntersectRestriction;
                            defPoint.AxisAsign = token.IntersectAsign;
                        }
                    }
                    else
                    {
                        var introPoint2 = this.FindPoint(token.RefToken2.Value);
                        if (introPoint2 != null)
                        {
                            PointReferencePointDefinition defPoint = new PointReferencePointDefinition();
                            scurvepoint.Definition = defPoint;
                            defPoint.Curve = introCurve;
                            defPoint.Point = introPoint2;
                        }
                    }
                }
                else if ((token.IntersectAsign != EnumIntersectAsign.Eqal && scurvepoint is CurvePointConcept) ||
                         token.IntersectAsign == EnumIntersectAsign.Eqal)
                {
                    // Non-equal intersections become definitions only for curve points; for other
                    // point kinds they set nothing.
                    CurveAxisPointDefinition defPoint = new CurveAxisPointDefinition();
                    scurvepoint.DefinitionProperty.Value = defPoint;
                    defPoint.Curve = introCurve;

                    // For an equal X intersection in frame-spacing mode, the axis value is taken
                    // from the frame number. Other equal X intersections keep the coordinate and
                    // also store the frame-based value.
                    if (token.IntersectPlane == EnumIntersectPlane.X && useFrameTableForIntersection &&
                        token.IntersectAsign == EnumIntersectAsign.Eqal &&
                        token.IsUsingFrameSpacings)
                    {
                        defPoint.AxisValue = new LengthParameter(token.IntersectValueFromFrameNumber);
                    }
                    else
                    {
                        if (token.IntersectPlane == EnumIntersectPlane.X &&
                            token.IntersectAsign == EnumIntersectAsign.Eqal)
                        {
                            defPoint.AxisValue = new LengthParameter(token.IntersectValue);
                            defPoint.AxisValueFromFrameNumber =  new LengthParameter(token.IntersectValueFromFrameNumber);
                        }
                        else
                        {
                            defPoint.AxisValue = new LengthParameter(token.IntersectValue);
                        }
                    }
                    defPoint.AxisType = token.IntersectPlane;
                    defPoint.AxisAsign = token.IntersectAsign;
                }
            }
            else if (token.TokenType == EnumTokenType.Curve && scurvepoint is CurvePointConcept)
            {
                CurveConcept curveConcept = this.FindCurve(token.Value);
                if (curveConcept != null)
                {
                    CurvePointDefinition defPoint = new CurvePointDefinition();
                    scurvepoint.Definition = defPoint;
                    defPoint.Curve = curveConcept;

                    //If its a boundary curve mark it as a curve point -> Would be better to set this in design area only, but not good enough for Intersection calculation ..
                    if (curveConcept.SideCode == EnumSideCode.Plane) // if boundary curve
                    {
                        // This flag is what PostProcessGeometry reads to decide whether a curve's
                        // first or last point can be dropped.
                        scurvepoint.Definition.IsOnPlaneBoundary = true;
                    }
                }
            }
            else if (token.TokenType == EnumTokenType.RefPoint)
            {
                // reference to point
                PointConcept pointReference = this.FindPoint(token.Value);
                if (pointReference != null)
                {
                    PointReferencePointDefinition defPoint = new PointReferencePointDefinition();
                    scurvepoint.Definition = defPoint;
                    defPoint.Point = pointReference;
                    return;
                }
            }
            else if (token.TokenType == EnumTokenType.Undefined && !(scurvepoint is CurvePointConcept) && !(scurvepoint is ProjectionPointConcept))
            {
                // Example: "P1(x+100, z-50)" splits into ["P1", "x+100", "z-50"]. The point then
                // references P1, with X expression "<P1 scriptable name>.X +100" and Z expression
                // "… .Z -50".
                string[] sources = token.Value.Split("(), ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (sources.Length > 0)
                {
                    string nameref = sources[0];
                    PointConcept pointReference = this.FindPoint(nameref);
                    if (pointReference != null)
                    {
                        PointReferencePointDefinition defPoint = new PointReferencePointDefinition();
                        scurvepoint.Definition = defPoint;
                        defPoint.Point = pointReference;

                        for (int i = 1; i < sources.Length; i++)
                        {
                            this.UpdatePoint(scurvepoint, pointReference, sources[i]);
                        }
                        
                        // The token is retyped as a 3D point once it has been resolved.
                        token.TokenType = EnumTokenType.Point3D;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adjust a CurveConcept's points.
        /// </summary>
        private void ParseProjectionOrCurvePoints(CurveConcept scurve, Statement next, bool bAddToCurvePoints)
        {
            // True is passed for the curve's second coordinate set (curve points), false for the
            // projection set.
            if (bAddToCurvePoints)
                this.ParseCurvePoints(scurve, next);
            else
                this.ParseProjectionPoints(scurve, next);
        }



        /// <summary>
        /// Parse into curve planes into facets.
        /// </summary>
        private void ParseFacetSurfaceThroughPlanes(SurfaceGeometryConcepts.FacetSurfaceConcept fcs, Statement next)
        {
            // An axis command followed by a 2D point sets the start and end planes from its two
            // values. "Axis=value" tokens and plane references add the planes that are intersected
            // in turn. An unknown token logs an error and returns before any point is created.
            Plane startPlane = new Plane();
            Plane endPlane = new Plane();
            List<Plane> list = new List<Plane>();

            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Command)
                {
                    if ((token.CommandType.Type == EnumCommandType.X ||
                         token.CommandType.Type == EnumCommandType.Y ||
                         token.CommandType.Type == EnumCommandType.Z) && token.IntersectAsign == EnumIntersectAsign.Eqal)
                    {
                        if (i + 1 < next.Tokens.Count && next.Tokens[i + 1].TokenType == EnumTokenType.Point2D)
                        {
                            i++;
                            var point = next.Tokens[i];

                            var startValue = point.DoubleList[0];
                            startPlane = GetPlaneFromAxisAndValue(token.CommandType.Type, startValue);

                            var endValue = point.DoubleList[1];
                            endPlane = GetPlaneFromAxisAndValue(token.CommandType.Type, endValue);
                        }
                        else
                        {
                            // The value after '=' is parsed with the invariant culture. For
                            // example, "Y=2.5" adds the plane y = 2.5.
                            string[] assignmentParts = token.Value.Split("=".ToCharArray());
                            if (assignmentParts.Length > 1)
                            {
                                double val;
                                if (!double.TryParse(assignmentParts[1].Trim(" ".ToCharArray()), NumberStyles.Any,
                                                     CultureInfo.InvariantCulture, out val))
                                {
                                    LogService.Error(
                                        "Unknown token \"" + token.Value + "\" when reading Faceted surface \"" + fcs.Name +
                                        "\"!");
                                    return;
                                }
                                Plane plane = GetPlaneFromAxisAndValue(token.CommandType.Type, val);
                                list.Add(plane);
                            }
                        }
                    }
                }
                else if (token.TokenType == EnumTokenType.Plane)
                {
                    // value'ed planes those fixed - we get normal
                    var refplane = this.FindPlane(token.Value);
                    // A referenced plane is rebuilt from its plane object's normal and first
                    // point, so it enters the list with a fixed position.
                    var orgplane = refplane.PlaneObject.GetPlane();
                    var normal = new Vector3D(orgplane.A, orgplane.B, orgplane.C);
                    var point = refplane.PlaneObject.P1.Point3D;
                    var plane = new Plane(new Point3D(point.X, point.Y, point.Z), normal);
                    list.Add(plane);
                }
                else if (token.TokenType == EnumTokenType.Undefined)
                {
                    LogService.Error("Unknown token \"" + token.Value + "\" when reading Faceted surface \"" + fcs.Name + "\"!");
                    return;
                }
                
            }
            CreateFactPointsFromPlanes(fcs, startPlane, endPlane, list);
        }

        /// <summary>
        /// Each consecutive pair of listed planes meets the start plane in one point of row 0, and
        /// the end plane in one point of row 1, so N planes give N−1 columns. Example: start x=0,
        /// end x=10 and list [z=0, y=5, z=4] give row 0 (0,5,0), (0,5,4) and row 1 (10,5,0),
        /// (10,5,4).
        /// </summary>
        private void CreateFactPointsFromPlanes(FacetSurfaceConcept fcs, Plane startPlane, Plane endPlane, List<Plane> listPlanes)
        {
            var row0 = 0;
            for (int i = 1; i < listPlanes.Count; i++)
            {
                Plane fplane = listPlanes[i - 1];
                Plane splane = listPlanes[i];

                Point3D spoint = this.GetPointBy3Planes(fcs, startPlane, fplane, splane);

                var cp = fcs.CreateDefinitionPoint(row0, i - 1);
                cp.X = new LengthParameter(spoint.X);
                cp.Y = new LengthParameter(spoint.Y);
                cp.Z = new LengthParameter(spoint.Z);
            }

            var row1 = 1;
            for (int i = 1; i < listPlanes.Count; i++)
            {
                Plane fplane = listPlanes[i - 1];
                Plane splane = listPlanes[i];

                Point3D spoint = this.GetPointBy3Planes(fcs, endPlane, fplane, splane);

                var cp = fcs.CreateDefinitionPoint(row1, i - 1);
                cp.X = new LengthParameter(spoint.X);
                cp.Y = new LengthParameter(spoint.Y);
                cp.Z = new LengthParameter(spoint.Z);
            }
        }

        /// <summary>
        /// Solves three plane equations, taken as n·x + D = 0, for their common point: x =
        /// −(D1(n2×n3) + D2(n3×n1) + D3(n1×n2)) / (n1·(n2×n3)). Example: x=0, y=5 (D = −5) and z=0
        /// give det 1 and the point (0,5,0). A determinant below Tolerance.Default is logged as an
        /// error.
        /// </summary>
        private Point3D GetPointBy3Planes(FacetSurfaceConcept fcs, Plane plane1, Plane plane2, Plane plane3)
        {
            Vector3D crs1 = Vector3D.CrossProduct(plane2.Normal, plane3.Normal);
            Vector3D crs2 = Vector3D.CrossProduct(plane3.Normal, plane1.Normal);
            Vector3D crs3 = Vector3D.CrossProduct(plane1.Normal, plane2.Normal);

            double det = Vector3D.DotProduct(plane1.Normal, crs1);
            if (Math.Abs(det) < Tolerance.Default)
            {
                LogService.Error("Error reading Faceted surface - Through: 3 Planes does not intersect in a point!");
            }

            var res = (-plane1.D*crs1 - plane2.D*crs2 - plane3.D*crs3)/det;

            Point3D pt = new Point3D(res.X, res.Y, res.Z);
            return pt;
        }

        /// <summary>
        /// The plane passes through the value on the chosen axis, with that axis as its normal. Any
        /// other command gives a parameterless Plane.
        /// </summary>
        private Plane GetPlaneFromAxisAndValue(EnumCommandType axis, double value)
        {
            if (axis == EnumCommandType.X)
            {
                Point3D points1 = new Point3D(value, 0, 0);
                Vector3D vec1 = new Vector3D(1, 0, 0);
                return new Plane(points1, vec1);
            }
            if (axis == EnumCommandType.Y)
            {
                Point3D points1 = new Point3D(0, value, 0);
                Vector3D vec1 = new Vector3D(0, 1, 0);
                return new Plane(points1, vec1);
            }
            if (axis == EnumCommandType.Z)
            {
                Point3D points1 = new Point3D(0, 0, value);
                Vector3D vec1 = new Vector3D(0, 0, 1);
                return new Plane(points1, vec1);
            }

            return new Plane();
        }

        /// <summary>
        /// Parse row into facets.
        /// </summary>
        private void ParseFacetSurfacePointRow(SurfaceGeometryConcepts.FacetSurfaceConcept fcs, Statement next)
        {
            // The row index is the current row count, so each row statement appends a new row. The
            // column is the token position minus one, so skipped tokens leave gaps in the column
            // numbering.
            int row = fcs.Points.RowCount;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.DoubleList != null || token.TokenType == EnumTokenType.Intersection ||
                    token.TokenType == EnumTokenType.RefPoint || token.TokenType == EnumTokenType.Undefined)
                {
                    var cpp = fcs.CreateDefinitionPoint(row, i - 1);
                    this.ParsePointDefinitionFromToken(token, cpp, false);
                }
            }
        }

        /// <summary>
        /// Parse the thickness and base curves to the facetted surface.
        /// </summary>
        private void ParseFacetSurfaceBaseCurveRow(SurfaceGeometryConcepts.FacetSurfaceConcept fcs, Statement next)
        {
            // Only the first curve token is used. Its geometry is built, and its geometry curve
            // points fill the row in order. An unknown curve name ends the row without points.
            int row = fcs.Points.RowCount;
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];
                if (token.TokenType == EnumTokenType.Curve)
                {
                    // Can only be Curve
                    var curveConcept = this.FindCurve(token.Value);
                    if (curveConcept == null)
                        break;

                    curveConcept.BuildGeometry();

                    // Splines are not used (only curve concepts) so use the cubic list
                    int index = 0;
                    var cpList = curveConcept.Curve.CurvePoints;
                    foreach (var point in cpList)
                    {
                        var cpp = fcs.CreateDefinitionPoint(row, index);
                        cpp.X = new LengthParameter(point.X);
                        cpp.Y = new LengthParameter(point.Y);
                        cpp.Z = new LengthParameter(point.Z);
                        ++index;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Adjust a CurvePointConcept
        /// </summary>
        private static void UpdateSPointCommand(ProjectionPointConcept scurvepoint, Token token, bool bIn)
        {
            // bIn chooses whether the token's in or out command sets the rounding type on that
            // side. A command value sets the single shared rounding radius in either case.
            if (bIn)
            {
                if (token.CommandTypeIn == EnumCommandType.Round)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.Round;
                }
                else if (token.CommandTypeIn == EnumCommandType.Rn)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.RN;
                }
                else if (token.CommandTypeIn == EnumCommandType.CArc)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.CArc;
                }
            }
            else
            {
                if (token.CommandTypeOut == EnumCommandType.Round)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.Round;
                }
                else if (token.CommandTypeOut == EnumCommandType.Rn)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.RN;
                }
                else if (token.CommandTypeOut == EnumCommandType.CArc)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.CArc;
                }
            }
            if (token.HasCommandValue)
            {
                scurvepoint.RoundRadius = new LengthParameter(token.CommandValue);
            }
        }
        /// <summary>
        /// This matches the projection-point overload, except that a CArc rounding also makes the
        /// angle on that side a slave.
        /// </summary>
        private static void UpdateSPointCommand(CurvePointConcept scurvepoint, Token token, bool bIn)
        {
            if (bIn)
            {
                if (token.CommandTypeIn == EnumCommandType.Round)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.Round;
                }
                else if (token.CommandTypeIn == EnumCommandType.Rn)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.RN;
                }
                else if (token.CommandTypeIn == EnumCommandType.CArc)
                {
                    scurvepoint.RoundTypeIn = EnumRoundCode.CArc;
                    scurvepoint.AngleInCode = EnumAngleCode.Slave;
                }
            }
            else
            {
                if (token.CommandTypeOut == EnumCommandType.Round)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.Round;
                }
                else if (token.CommandTypeOut == EnumCommandType.Rn)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.RN;
                }
                else if (token.CommandTypeOut == EnumCommandType.CArc)
                {
                    scurvepoint.RoundTypeOut = EnumRoundCode.CArc;
                    scurvepoint.AngleOutCode = EnumAngleCode.Slave;
                }
            }
            if (token.HasCommandValue)
            {
                scurvepoint.RoundRadius = new LengthParameter(token.CommandValue);
            }
        }

        /// <summary>
        /// Parse a point definition and create the point concept.
        /// </summary>
        private void ParsePoint(Definition def, List<Token> tokens, out PointConcept scurvepoint)
        {
            // The statement needs a value token after the name. A point concept is created in the
            // model only when that token is coordinates, an intersection, a reference or an
            // unresolved name expression.
            scurvepoint = null;
            if (tokens.Count <= 2)
                return;

            var name = def.Name;
            tokens[1].TokenType = EnumTokenType.Variable;
            Token token = tokens[2];
            if (token.DoubleList != null || token.TokenType == EnumTokenType.Intersection ||
                token.TokenType == EnumTokenType.RefPoint || token.TokenType == EnumTokenType.Undefined)
            {
                scurvepoint = this.CurrentGeometry.CreatePointConcept(name);
                this.ParsePointDefinitionFromToken(token, scurvepoint, false);
            }
        }

        /// <summary>
        /// Set a coordinate expression of a point relative to a referenced point.
        /// </summary>
        private void UpdatePoint(PointConcept scurvepoint, PointConcept refPointObj, string updateString)
        {
            // The text is lowercased, so "X+5" also works. A '+' is checked first and parsed
            // together with its sign, and otherwise the number after the first '-' is parsed.
            // Example: "z-50" sets Z to "<ref>.Z -50". A leading letter other than x, y or z, or a
            // number that does not parse, changes nothing.
            var update = updateString.ToLower();
            if (update.Contains('+'))
            {
                double offset;
                if (!double.TryParse(update.Substring(update.IndexOf('+')), NumberStyles.Any, CultureInfo.InvariantCulture, out offset))
                    return;

                switch (update[0])
                {
                    case 'x':
                        scurvepoint.X.Expression = refPointObj.ScriptableName + ".X +" + offset.ToString(CultureInfo.InvariantCulture);
                        break;
                    case 'y':
                        scurvepoint.Y.Expression = refPointObj.ScriptableName + ".Y +" + offset.ToString(CultureInfo.InvariantCulture);
                        break;
                    case 'z':
                        scurvepoint.Z.Expression = refPointObj.ScriptableName + ".Z +" + offset.ToString(CultureInfo.InvariantCulture);
                        break;
                }
                return;
            }

            double negativeOffset;
            if (update.Contains('-') && double.TryParse(update.Substring(update.IndexOf('-') + 1), NumberStyles.Any, CultureInfo.InvariantCulture, out negativeOffset))
            {
                switch (update[0])
                {
                    case 'x':
                        scurvepoint.X.Expression = refPointObj.ScriptableName + ".X -" + negativeOffset.ToString(CultureInfo.InvariantCulture);
                        break;
                    case 'y':
                        scurvepoint.Y.Expression = refPointObj.ScriptableName + ".Y -" + negativeOffset.ToString(CultureInfo.InvariantCulture);
                        break;
                    case 'z':
                        scurvepoint.Z.Expression = refPointObj.ScriptableName + ".Z -" + negativeOffset.ToString(CultureInfo.InvariantCulture);
                        break;
                }
            }
        }
        #endregion

        #region FindObject
        /// <summary>
        /// Find a point concept by name.
        /// </summary>
        private PointConcept FindPoint(string name) =>
            this.CurrentGeometry.Points.FirstOrDefault(x => x?.Name != null && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Find a curve concept by name.
        /// </summary>
        private CurveConcept FindCurve(string name) =>
            this.CurrentGeometry.Curves.FirstOrDefault(x => x?.Name != null && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Find a surface concept by name.
        /// </summary>
        private SurfaceConceptBase FindSurface(string name) =>
            this.CurrentGeometry.Surfaces.FirstOrDefault(x => x?.Name != null && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Find a plane concept by name.
        /// </summary>
        private SurfaceGeometryConcepts.PlaneObjectConcept FindPlane(string name) =>
            this.CurrentGeometry.Surfaces.OfType<SurfaceGeometryConcepts.PlaneObjectConcept>()
                .FirstOrDefault(x => x?.Name != null && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        #endregion
    }
}
