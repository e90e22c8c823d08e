/*
 * Turns the parsed statements of geometry definitions into objects held by a GeometryPart, in two
 * passes that override hooks of MacroParserBase. InitializeObjectsFromDefinitions walks every
 * definition's statements and picks a handler from the first token's command; the handlers create
 * curves, points, planes, surfaces, cylinders, facet and connection surfaces, surface objects and
 * rooms. Each Initialize or Build handler reads the statements it needs with GetNextStatement and
 * returns the last one it consumed, so the walk resumes after it. BuildGeometryFromDefinitions
 * then goes through the levelled definitions, looks each surface up by definition name and
 * prepares its curves and mesh, and finally derives room limit intersections, room geometry and
 * topology before it removes temporary rooms. Every lookup and creation goes through
 * CurrentGeometry, so it must be set before either pass, and an object referenced by name must
 * already exist there when the referencing statement is read.
 */
using GALDALOR.Commons.SurfaceConcepts;
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using Enum = System.Enum;
using PrepareOptions = GALDALOR.Commons.SurfaceGeometry.SurfacePrepareOptions;
using GALDALOR.Sesam.Commons.ApplicationCore.Utilities;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Parser
{
    public class MacroParserForGeometry : MacroParserBase
    {
        /// <summary>
        /// The text to parse is read from the current geometry part, so CurrentGeometry has to be
        /// assigned before Text is read; a null part makes this getter throw.
        /// </summary>
        protected override string Text => CurrentGeometry.Text;

        /// <summary>
        /// The part that receives every created curve, point, plane, surface and room. None of the
        /// Initialize or Build methods check it for null, and every name lookup searches only this
        /// part.
        /// </summary>
        public GeometryPart CurrentGeometry { get; set; }

        public MacroParserForGeometry() { }
        /// <summary>
        /// Forwards the surface preparation options to the base class. BuildSurface hands
        /// _prepareOptions to each ordinary surface before preparing it.
        /// </summary>
        public MacroParserForGeometry(PrepareOptions prepOptions) : base(prepOptions) { }

        protected override void PrepareForParsing()
        {
            // Reads as "not null". When a part is assigned, ClearAll is called on it before
            // parsing starts; with no part assigned nothing happens here.
            if (CurrentGeometry is null == false)
                CurrentGeometry.ClearAll();
        }

        protected override void InitializeObjectsFromDefinitions(bool doCreateConcepts)
        {
            // The parser's own spline type replaces the part default only when it was actually
            // set. BuildCurve falls back to this default for any curve definition whose SplineType
            // is Undefined.
            if (_curveSplineType != EnumSplineType.Undefined)
                CurrentGeometry.DefaultSplineType = _curveSplineType;

            foreach (var def in Definitions)
            {
                // GetNextStatement(def) yields the first statement of the definition, and
                // GetNextStatement(def, s) yields the one after s; null marks the end of the
                // definition.
                var statement = GetNextStatement(def);
                while (statement != null)
                {
                    // A statement with no tokens carries no command, so it is skipped without
                    // being handed to any handler.
                    if (statement.Tokens.Count == 0)
                    {
                        statement = GetNextStatement(def, statement);
                        continue;
                    }

                    Token token = statement.Tokens.First();
                    // A first token without a command type, or with a command not listed in the
                    // switch, is passed over, and the loop simply advances by one statement.
                    if (token.CommandType is object)
                    {
                        // Each handler returns the last statement it consumed, and the advance at
                        // the bottom of the loop steps past it. A handler that gives up early
                        // returns the header statement, so the following statements are seen again
                        // here as stand-alone statements and fall through unless their command is
                        // one of these cases.
                        switch (token.CommandType.Type)
                        {
                            case EnumCommandType.CURVE:
                                // Plain curve: the false flag makes BuildCurve create a regular
                                // curve in the part.
                                statement = this.BuildCurve(def, statement, false);
                                break;
                            case EnumCommandType.TFG:
                                // TFG uses the same curve grammar, but the true flag makes
                                // BuildCurve produce a TangentFunction and hang it on the curve of
                                // the same name.
                                statement = this.BuildCurve(def, statement, true);
                                break;
                            case EnumCommandType.POINT:
                                // A point uses only its header statement, so nothing after it is
                                // consumed.
                                statement = this.BuildPoint(statement);
                                break;
                            case EnumCommandType.PLANE:
                                statement = this.BuildPlane(def, statement);
                                break;
                            case EnumCommandType.SURF:
                                statement = this.InitializeSurface(def, statement);
                                break;
                            case EnumCommandType.CYLINDER:
                                statement = this.InitializeCylinder(def, statement);
                                break;
                            case EnumCommandType.FACET:
                                statement = this.InitializeFacetSurface(def, statement);
                                break;
                            case EnumCommandType.SURFOBJ:
                                statement = this.InitializeSurfaceObject(def, statement);
                                break;
                            case EnumCommandType.CONNECT_SURF:
                                statement = this.InitializeConnectionSurface(def, statement);
                                break;

                            case EnumCommandType.ROOM:
                                statement = this.InitializeRoom(def, statement);
                                break;

                        }
                    }

                    // Advances past whatever the handler consumed. For unknown or empty statements
                    // this is a plain step to the next statement.
                    statement = GetNextStatement(def, statement);
                }
            }
        }

        protected override void BuildGeometryFromDefinitions()
        {
            //Set default function type for all surfaces
            foreach (var surface in CurrentGeometry.Surfaces)
            {
                // Every surface starts the build with the Definition function type, whatever value
                // it held before.
                surface.FunctionType = EnumSurfaceFunctionType.Definition;
            }

            // Groups are processed in list order. ToList takes a snapshot of each group, so the
            // inner loop enumerates a copy rather than the group itself.
            foreach (var levelDefList in this.LevelledDefinitionList)
            {
                foreach (var def in levelDefList.ToList())
                {
                    var statement = GetNextStatement(def);
                    while (statement != null)
                    {
                        // The null-conditional chain gives null for a statement without tokens or
                        // without a command, and null matches no case. The build helpers look the
                        // object up by def.Name, so each one runs once for every matching
                        // statement in the definition.
                        switch (statement.Tokens.FirstOrDefault()?.CommandType?.Type)
                        {
                            case EnumCommandType.SURF:
                                BuildSurface(def);
                                break;
                            case EnumCommandType.CYLINDER:
                                BuildCylinder(def);
                                break;
                            case EnumCommandType.FACET:
                                BuildFacetSurface(def);
                                break;
                            case EnumCommandType.CONNECT_SURF:
                                BuildConnectionSurface(def);
                                break;
                            case EnumCommandType.SURFOBJ:
                                BuildSurfaceObject(def);
                                break;
                        }

                        statement = GetNextStatement(def, statement);
                    }
                }
            }

            // Set currentGeometry for surface limit intersections
            CurrentGeometry.InitializeRoomLimitIntersections();

            // Calculate room limit intersections
            CurrentGeometry.CreateRoomLimitIntersections();


            // Create room boundaries
            foreach (var room in CurrentGeometry.Rooms)
            {
                // The elementary-geometry and topology steps are kept in separate loops so that
                // every room has run GenerateElementaryGeometry before the first GenerateTopology
                // call; merging the loops would interleave the two steps room by room.
                room.GenerateElementaryGeometry();
            }
            foreach (var room in CurrentGeometry.Rooms)
            {
                room.GenerateTopology();
            }

            // Calculate topology elements
            var topologyHelper = new CompartmentSurfacesHelper();
            // Topology is computed over all rooms together with the part's room arrangement, using
            // a fresh CompartmentSurfacesHelper for this run.
            GeometryAsyncService.CreateTopologyFromRooms(CurrentGeometry.Rooms, CurrentGeometry.GetRoomArrangement(), topologyHelper);
            // Temporary rooms are created by the room manipulation commands and all carry the name
            // "TempRoom". They stay in the part through topology creation and are removed only
            // afterwards.
            CurrentGeometry.RemoveTemporaryRooms();
        }


        /// <summary>
        /// Reads a curve definition made of a header with the curve name, then a projection
        /// statement, then a curve-plane statement, then an optional SCND side-condition statement.
        /// The command of the projection statement is mapped to an EnumProjection. When that
        /// projection is CAREE, no projection points are read and the same statement is treated as
        /// the curve-plane statement. The return value is the last statement actually consumed.
        /// </summary>
        private Statement BuildCurve(Definition def, Statement first, bool bIsTangentFunction)
        {
            var scurve = first;

            // A header without a name token produces no curve, and only the header is consumed.
            if (first.Tokens.Count <= 1)
                return scurve;

            // The name token is retyped as a Variable in place, so later readers of this token see
            // it as a name rather than a reference.
            first.Tokens[1].TokenType = EnumTokenType.Variable;
            var scurveid = first.Tokens[1].Value;
            Curve newCurve;
            TangentFunction tfGenerator = null;
            if (bIsTangentFunction)
            {
                // A message is written to the console, but a TangentFunction is still built below.
                // It takes the same name as the curve it belongs to.
                Console.WriteLine("TFG " + def.Name + " will be ignored - Tangent functions not supported in this version.");
                tfGenerator = new TangentFunction();
                newCurve = tfGenerator;
                newCurve.Name = scurveid;

                // The return value of the lookup is not used. The tangent function is linked to
                // the curve only when the out value is non-null, which ties the parent and the
                // tangent function in both directions.
                this.CurrentGeometry.FindCurve(scurveid, out Curve foundCurve);
                if (foundCurve is object)
                {
                    foundCurve.TangentFunction = tfGenerator;
                    tfGenerator.ParentCurve = foundCurve;
                }
            }
            else
            {
                // Ordinary curves are created through the part, so later name lookups of this id
                // find this curve.
                newCurve = CurrentGeometry.CreateCurve(scurveid);
            }

            bool bUseAccuracy = UseAcis;

            // A spline type set on the definition takes precedence; otherwise the curve gets the
            // part default, which may have been set from _curveSplineType before the first pass.
            if (def.SplineType != EnumSplineType.Undefined)
                newCurve.SplineType = def.SplineType;
            else
                newCurve.SplineType = CurrentGeometry.DefaultSplineType;

            // If the projection statement is missing, is not a command, or maps to no projection,
            // the curve is left with only its name and spline type, and only the header is
            // consumed.
            Statement next = GetNextStatement(def, first);
            if (next == null)
                return scurve;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return scurve;

            var projection = CommandType.GetProjection(next.Tokens[0].CommandType.Type);

            if (projection == EnumProjection.Undefined)
                return scurve;

            // For a TangentFunction this value is replaced just below; ordinary curves keep it.
            newCurve.ProjectionPlane = projection;

            if (bIsTangentFunction)
            {
                // For a tangent function the projection command is used as its curve plane, and
                // its projection plane is reset to Undefined.
                newCurve.ProjectionPlane = EnumProjection.Undefined;
                newCurve.CurvePlane = projection;

                // Without a parent curve the tangent function gets no points. As in the branch's
                // other exit, the header is returned, so the points statement is read again by the
                // main loop.
                if (tfGenerator.ParentCurve is null)
                    return scurve;
                // When the parent is projected onto a general plane, the tangent function receives
                // a three-point plane. Otherwise its points are read; inside
                // ParseProjectionOrCurvePoints the TangentFunction type sends them to
                // CreateCurvePoint even though the flag is false.
                if (tfGenerator.ParentCurve.ProjectionPlane == EnumProjection.GENERAL)
                    ParseProjectionPlane(tfGenerator, next);
                else
                    ParseProjectionOrCurvePoints(tfGenerator, next, false);

                newCurve.CreateCurveSegments();
                return scurve;
            }

            // Any projection other than CAREE needs projection data in this statement: a GENERAL
            // projection takes a three-point plane, and any other projection takes a list of
            // projection points.
            if (projection != EnumProjection.CAREE)
            {
                if (newCurve.ProjectionPlane == EnumProjection.GENERAL)
                    ParseProjectionPlane(newCurve, next);
                else
                    ParseProjectionOrCurvePoints(newCurve, next, false);

                // The projection statement now counts as consumed. If it is the last statement,
                // the curve keeps its projection data, but CreateProjectionSegments is not called
                // for it.
                scurve = next;
                next = GetNextStatement(def, next);
                if (next == null)
                    return scurve;
                newCurve.CreateProjectionSegments();
            }

            // The statement after the projection data, or the projection statement itself in the
            // CAREE case, must be a command that maps to a projection; this becomes the curve
            // plane.
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return scurve;

            var curvePlane = CommandType.GetProjection(next.Tokens[0].CommandType.Type);
            if (curvePlane == EnumProjection.Undefined)
                return scurve;

            newCurve.CurvePlane = curvePlane;
            // Reads this statement's points as curve points, which uses the true flag, and marks
            // it as consumed.
            ParseProjectionOrCurvePoints(newCurve, next, true);
            scurve = next;

            // A curve needs at least two curve points before segments are created; with 0 or 1
            // points the curve exists without segments.
            if (newCurve.CurvePoints.Count < 2)
                return scurve;
            newCurve.CreateCurveSegments();

            next = GetNextStatement(def, next);
            if (next == null)
                return scurve;
            // Only a following SCND command statement is consumed as a side condition. Any other
            // statement is left for the main loop.
            if ((next.Tokens[0].TokenType != EnumTokenType.Command) || (next.Tokens[0].CommandType.Type != EnumCommandType.SCND))
                return scurve;

            // The side code is read from the second token. A SCND statement with a single token is
            // still consumed but sets nothing.
            if (next.Tokens.Count >= 2)
                SetSideCondition(newCurve, next.Tokens[1]);

            scurve = next;

            return scurve;
        }

        /// <summary>
        /// A point lives entirely in its header: the name is the second token and the location is
        /// the third token, which ParsePoint handles. Only this statement is ever consumed.
        /// </summary>
        private Statement BuildPoint(Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurveid = first.Tokens[1].Value;
            ParsePoint(first.Tokens, out PointObject newPoint);
            // ParsePoint leaves the out value null when the third token yields no point, and then
            // the name is not applied.
            if (newPoint is object)
                newPoint.Name = scurveid;

            return scurve;
        }

        /// <summary>
        /// A plane definition is a header with the name, followed by one statement. An NPT command
        /// gives a plane through the listed points; any other command is read as a principal plane
        /// with an axis and a value. Prepare runs once the plane's data are set, and the data
        /// statement is reported as consumed.
        /// </summary>
        private Statement BuildPlane(Definition def, Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurveid = first.Tokens[1].Value;
            // The plane is created in the part before its data statement is checked. A missing or
            // non-command follow-up leaves an empty plane registered under this name.
            PlaneObject plane = CurrentGeometry.CreatePlane(scurveid);

            Statement next = GetNextStatement(def, first);
            if (next == null)
                return scurve;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return scurve;

            if (next.Tokens[0].CommandType.Type == EnumCommandType.NPT)
                ParsePlaneThrough(plane, next);
            else
                ParsePrincipalPlane(plane, next);

            plane.Prepare();
            scurve = next;

            return scurve;
        }

        /// <summary>
        /// Expects exactly two tokens: an axis command and a value. For example, the tokens XY and
        /// 5.0 give a Bulkhead plane with its axis taken from XY and a Value of 5.0.
        /// </summary>
        private void ParsePrincipalPlane(PlaneObject plane, Statement next)
        {
            Token token = next.Tokens[0];
            if (token.TokenType != EnumTokenType.Command)
                return;

            if (next.Tokens.Count != 2)
                return;

            // The plane type is set to Bulkhead before the axis is checked. A command other than
            // XY, XZ or YZ leaves a Bulkhead plane with its axis unchanged.
            plane.PlaneType = EnumPlaneType.Bulkhead;

            if (token.CommandType.Type == EnumCommandType.XY || token.CommandType.Type == EnumCommandType.XZ || token.CommandType.Type == EnumCommandType.YZ)
                plane.Axis = SProjectionHelper.ToEnumIntersection(token.CommandType.Type);

            token = next.Tokens[1];

            // The value is taken only from a DoubleValue token. Any other second token leaves
            // Value as it was.
            if (token.TokenType == EnumTokenType.DoubleValue)
                plane.Value = token.DoubleList[0];
        }

        /// <summary>
        /// Reads the tokens after NPT. An optional leading XY, XZ or YZ axis token makes the plane
        /// UnitNormalValue. A curve token turns the plane into a LineInPlane plane when the curve
        /// is closed. Otherwise the tokens are point or value entries, and each point is stored at
        /// a slot equal to its token index minus the offset held in subvalue.
        /// </summary>
        private void ParsePlaneThrough(PlaneObject plane, Statement next)
        {
            int startValue = 1;
            int subvalue = 1;
            var token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Command)
            {
                if (token.CommandType.Type == EnumCommandType.XY || token.CommandType.Type == EnumCommandType.XZ || token.CommandType.Type == EnumCommandType.YZ)
                {
                    plane.PlaneType = EnumPlaneType.UnitNormalValue;
                    // With an axis token at index 1, the points begin at index 2; subtracting 2
                    // makes the first point go to slot 0, just as it does when there is no axis
                    // token and the subtraction is 1.
                    subvalue = 2;
                    startValue = 2;
                    plane.Axis = SProjectionHelper.ToEnumIntersection(token.CommandType.Type);
                }
            }
            else
            {
                // A leading '*' on the second token bypasses the curve check, and that token is
                // then handled by the point loop below.
                if (token.Value[0] != '*')
                {
                    if (token.TokenType == EnumTokenType.Curve)
                    {
                        if (this.CurrentGeometry.FindCurve(token.Value, out Curve boundaryCurve))
                        {
                            // A curve named after NPT is hidden from graphics as soon as it is
                            // found, whether or not it turns out to be closed.
                            boundaryCurve.IncludeInGraphics = false;
                            // Compares squared distances, so no square root is taken. The curve
                            // counts as closed when its first and last curve points lie within the
                            // snap tolerance of each other.
                            if ((boundaryCurve.CurvePoints[0].Point3D - boundaryCurve.CurvePoints[boundaryCurve.CurvePoints.Count - 1].Point3D).LengthSquared < Tolerance.SnapSquared)
                            {
                                plane.PlaneType = EnumPlaneType.LineInPlane;
                                plane.BoundaryCurve = boundaryCurve;
                                plane.SetPoint3DFromCurve(boundaryCurve);   // Transfers planeCurve's tangent intersection point to a constant plane coordinate 
                            }
                        }
                        // A curve token ends the parsing of the plane whether or not the curve was
                        // found or was closed. No point tokens after it are read.
                        return;
                    }
                }
            }

            for (int i1 = startValue; i1 < next.Tokens.Count; i1++)
            {
                Token token1 = next.Tokens[i1];

                if (token1.TokenType == EnumTokenType.Point3D)
                {
                    // A NaN coordinate marks the missing axis. For example, (NaN, 2, 3) loses its
                    // first entry and becomes the 2D point (2, 3), and the plane becomes
                    // UnitNormalValue about X. The token itself is changed to Point2D in place.
                    if (Double.IsNaN(token1.DoubleList[0]))
                    {
                        token1.DoubleList.RemoveAt(0);
                        token1.TokenType = EnumTokenType.Point2D;
                        plane.PlaneType = EnumPlaneType.UnitNormalValue;
                        plane.Axis = EnumIntersectPlane.X;
                        //yzplane
                    }
                    else if (Double.IsNaN(token1.DoubleList[1]))
                    {
                        token1.DoubleList.RemoveAt(1);
                        token1.TokenType = EnumTokenType.Point2D;
                        plane.PlaneType = EnumPlaneType.UnitNormalValue;
                        plane.Axis = EnumIntersectPlane.Y;
                        //xzplane
                    }
                    else if (Double.IsNaN(token1.DoubleList[2]))
                    {
                        token1.DoubleList.RemoveAt(2);
                        token1.TokenType = EnumTokenType.Point2D;
                        plane.PlaneType = EnumPlaneType.UnitNormalValue;
                        plane.Axis = EnumIntersectPlane.Z;
                        //xyplane
                    }

                    // Each coordinate point is converted by the plane and stored at slot i1 -
                    // subvalue, so an unreadable token in the list leaves its slot unset rather
                    // than shifting the later points.
                    var pointObj = plane.ConvertToPoint(token1.DoubleList);
                    plane.SetPoint3D(i1 - subvalue, pointObj);
                }
                else if (token1.TokenType == EnumTokenType.Point2D)
                {
                    var pointObj = plane.ConvertToPoint(token1.DoubleList);
                    plane.SetPoint3D(i1 - subvalue, pointObj);
                }
                else if (token1.TokenType == EnumTokenType.RefPoint)
                {
                    PointObject pointObj;
                    // A named point that is not found leaves its slot unset.
                    if (CurrentGeometry.FindPoint(token1.Value, out pointObj))
                        plane.SetPoint3D(i1 - subvalue, pointObj);
                }
                else if (token1.TokenType == EnumTokenType.DoubleValue)
                {
                    // A bare number makes the plane a distance-to-origin plane. If several numbers
                    // appear, the last one sets Value.
                    plane.PlaneType = EnumPlaneType.UnitNormalDistanceToOrigin;
                    plane.Value = token1.DoubleList[0];
                }
            }
        }

        /// <summary>
        /// Prepares the surface registered under the definition's name. A combined surface is
        /// prepared as it is, while any other surface first receives the parser's preparation
        /// options.
        /// </summary>
        private void BuildSurface(ISortableObject def)
        {
            if (this.CurrentGeometry.FindSurface(def.Name, out Surface surface))
            {
                if (surface is SurfaceCombined surfaceComb)
                    surfaceComb.Prepare();
                else
                {
                    surface.PrepareOptions = _prepareOptions;
                    surface.Prepare();
                }
            }
        }

        /// <summary>
        /// Reads a surface definition: the header holds the name and may hold a third token. The
        /// next statement is either NPT with boundary curves or SURFS with the surfaces to combine,
        /// and a third statement may give the OUTSIDE direction. Only the NPT and SURFS cases
        /// create a surface in the part.
        /// </summary>
        private Statement InitializeSurface(Definition def, Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurveid = first.Tokens[1].Value;

            if (first.Tokens.Count >= 3)
            {
                string maybeIsPerforaded = first.Tokens[2].Value;
                bool bIsPerforaded = (maybeIsPerforaded.ToLower() == "p");
            }

            Statement next = GetNextStatement(def, first);

            // If the definition ends after the header, or the next statement is not a command,
            // nothing is created and only the header is consumed.
            if (next == null)
                return scurve;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return scurve;

            Surface newSurface = new Surface();
            if (next.Tokens[0].CommandType.Type == EnumCommandType.NPT)
            {
                // With NPT, the named curves that are found become the surface's curves, in token
                // order.
                Surface surface = CurrentGeometry.CreateSurface(scurveid);
                ParseSurfaceCurves(surface, next);
                newSurface = surface;
            }
            else if (next.Tokens[0].CommandType.Type == EnumCommandType.SURFS)
            {
                // With SURFS, the listed surfaces are wrapped, each with an optional
                // transformation, into a combined surface.
                SurfaceCombined combinedSurface = CurrentGeometry.CreateCombinedSurface(scurveid);
                ParseSurfaceSurfaces(combinedSurface, next);
                newSurface = combinedSurface;
            }

            next = GetNextStatement(def, next);
            // Without a third statement, the header is returned, so the NPT or SURFS statement is
            // read again by the main loop.
            if (next == null)
                return scurve;

            // A third statement with fewer than two tokens is not consumed, and the curve or
            // surface list is reported as the last statement only through the header.
            if (next.Tokens.Count < 2)
                return scurve;

            if (next.Tokens[0].CommandType.Type == EnumCommandType.OUTSIDE)
            {
                // The second token's command name selects one of the six axis directions, which is
                // converted to the Vector3DS type the surface stores.
                newSurface.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
            }

            // The third statement counts as consumed even if its command is not OUTSIDE, so the
            // main loop will not dispatch it.
            scurve = next;

            return scurve;
        }

        /// <summary>
        /// Maps the direction names x, y, z, -x, -y and -z to unit vectors along those axes. The
        /// comparison is exact and case-sensitive, and any other name returns a
        /// parameterless-constructed Vector3D.
        /// </summary>
        private static Vector3D SetOutsideVectorFromCommand(CommandType outsideCmd)
        {
            if (outsideCmd.Name == "x")
                return new Vector3D(1, 0, 0);
            else if (outsideCmd.Name == "y")
                return new Vector3D(0, 1, 0);
            else if (outsideCmd.Name == "z")
                return new Vector3D(0, 0, 1);
            else if (outsideCmd.Name == "-x")
                return new Vector3D(-1, 0, 0);
            else if (outsideCmd.Name == "-y")
                return new Vector3D(0, -1, 0);
            else if (outsideCmd.Name == "-z")
                return new Vector3D(0, 0, -1);

            return new Vector3D();
        }

        private void BuildCylinder(Definition def)
        {
            // A cylinder definition needs at least three statements before it is built: the
            // header, the base curve data and the axis.
            if (def.Statements.Count < 3)
                return;

            if (this.CurrentGeometry.FindSurface(def.Name, out Surface curCyl))
                if (curCyl is CylinderSurface cyl)
                    if (!(cyl.BaseCurve is null))
                    {
                        cyl.GenerateCurves();
                        cyl.PrepareSurfaceMesh();
                    }
        }

        /// <summary>
        /// Reads a cylinder definition. After the header comes either a BC statement naming an
        /// existing curve, or two statements that are built into a base curve named
        /// "&lt;id&gt;_BaseCurve". Then comes an AXIS statement whose projection must match the
        /// base curve's projection plane, and finally an optional OUTSIDE statement. The cylinder
        /// is created in the part before any of this is checked.
        /// </summary>
        private Statement InitializeCylinder(Definition def, Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string cylid = first.Tokens[1].Value;

            var cylinder = CurrentGeometry.CreateCylinder(cylid);

            Statement next = GetNextStatement(def, first);
            if (next == null)
                return scurve;

            Token token = next.Tokens[0];
            Curve baseCurve = null;
            // With BC, the base curve comes from the second token. A token that is not a Curve
            // token leaves baseCurve null, which ends the parsing below with the BC statement
            // consumed.
            if (token.CommandType.Type == EnumCommandType.BC)
            {
                token = next.Tokens[1];
                if (token.TokenType == EnumTokenType.Curve)
                    if (!CurrentGeometry.FindCurve(token.Value, out baseCurve))
                        return scurve;
            }
            else // Create a Base Curve
            {
                // The inline base curve is given its own two-statement definition, the projection
                // and curve-plane statements, so BuildCurve reads it exactly as it would read the
                // body of a CURVE definition.
                var defCurveBC = new Definition(this, EnumDefinitionType.Curve, cylid + "_BaseCurve");
                defCurveBC.Statements.Add(next);

                next = GetNextStatement(def, next);
                defCurveBC.Statements.Add(next);

                // The statement BuildCurve returns is not used. Success is judged by whether a
                // curve with the generated name now exists in the part.
                _ = BuildCurve(defCurveBC, defCurveBC.Statements[0], false);

                if (!this.CurrentGeometry.FindCurve(cylid + "_BaseCurve", out baseCurve))
                    return scurve;
            }

            scurve = next;

            if (baseCurve is null)
                return scurve;

            cylinder.SetBaseCurve(baseCurve);

            next = GetNextStatement(def, next);
            // The AXIS statement needs at least three tokens: the command, an axis, and one or two
            // bounds.
            if (next is null || next.Tokens.Count <= 2 || next.Tokens[0].CommandType.Type != EnumCommandType.AXIS)
                return scurve;

            // Is the axis coherent with the BC
            var baseCurveProjection = CommandType.GetProjection(next.Tokens[1].CommandType.Type);
            // An axis whose projection differs from the base curve's projection plane is not
            // applied. The cylinder then keeps its base curve but has no axis or bounds, and the
            // AXIS statement is not consumed.
            if (baseCurveProjection != baseCurve.ProjectionPlane)
                return scurve;

            // If there is an intersection, the direction is changed to the axis value
            cylinder.Axis = SProjectionHelper.ToEnumIntersection(baseCurve.ProjectionPlane);

            // Three tokens give only an upper bound and clear the lower one; four tokens give
            // both. For example, the tokens AXIS, axis, 2, 10 give MinValue 2 and MaxValue 10.
            // Statements with more tokens set neither bound.
            if (next.Tokens.Count == 3)
            {
                cylinder.MaxValue = next.Tokens[2].DoubleList[0];
                cylinder.MinValue = null;
            }
            else if (next.Tokens.Count == 4)
            {
                cylinder.MinValue = next.Tokens[2].DoubleList[0];
                cylinder.MaxValue = next.Tokens[3].DoubleList[0];
            }

            scurve = next;

            next = GetNextStatement(def, next);
            if (next is null)
                return scurve;

            // An OUTSIDE statement with a direction token sets the outward vector. Any statement
            // that follows is consumed in either case, so it is never dispatched by the main loop.
            if (next.Tokens[0].CommandType.Type == EnumCommandType.OUTSIDE && next.Tokens.Count >= 2)
            {
                cylinder.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
            }

            scurve = next;

            return scurve;
        }

        /// <summary>
        /// Reads a facet surface: after the header, consecutive PT statements each supply one row
        /// of points. Each row needs at least two points and there must be at least two rows. The
        /// statement that stops the row loop is then checked for OUTSIDE, and it is returned as the
        /// last consumed statement.
        /// </summary>
        private Statement InitializeFacetSurface(Definition def, Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string fctsurfid = first.Tokens[1].Value;

            Statement next = GetNextStatement(def, first);

            if (next == null)
                return scurve;

            var facetPointRows = new List<List<PointObject>>();
            int numOfLoopTrials = 0;
            // Caps the row loop at 50 iterations. With more rows, the statement after the fiftieth
            // row is treated as the closing statement.
            while (numOfLoopTrials < 50)
            {
                numOfLoopTrials += 1;
                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    break;
                if (next.Tokens[0].CommandType.Type != EnumCommandType.PT)
                    break;
                // A PT statement needs the command and at least two point tokens. A shorter one
                // ends the rows and becomes the closing statement.
                if (next.Tokens.Count <= 2)
                    break;

                var pointList = new List<PointObject>();
                ParseFacetSurfacePointRow(pointList, next);
                // ParseFacetSurfacePointRow may add fewer points than there are tokens; a row that
                // ends up with fewer than two points ends the loop without being kept.
                if (pointList.Count < 2)
                    break;
                facetPointRows.Add(pointList);

                var prev = next;
                next = GetNextStatement(def, next);
                // When the definition runs out, next goes back to the last row so it is never null
                // for the OUTSIDE check and the return value below.
                if (next == null)
                {
                    next = prev;
                    break;
                }
            }

            // With fewer than two rows no surface is created, and only the header is consumed, so
            // the row statements are seen again by the main loop.
            if (facetPointRows.Count < 2)
                return scurve;

            var newSurface = CurrentGeometry.CreateFacetSurface(fctsurfid);

            if (next.Tokens[0].CommandType.Type == EnumCommandType.OUTSIDE && next.Tokens.Count >= 2)
            {
                newSurface.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
            }

            // Rows are handed to the surface in the order the PT statements appeared.
            foreach (var pointRow in facetPointRows)
                newSurface.AddDefinitionPointList(pointRow);

            // Whatever statement stopped the row loop counts as consumed, whether it was OUTSIDE,
            // another command, or the last row.
            scurve = next;

            return scurve;
        }

        /// <summary>
        /// Builds a facet surface in the same order as a cylinder: its curves are generated first,
        /// then its surface mesh is prepared. A surface of another type under this name is ignored.
        /// </summary>
        private void BuildFacetSurface(Definition def)
        {
            if (this.CurrentGeometry.FindSurface(def.Name, out Surface surface))
                if (surface is FacetSurface fctsurf)
                {
                    fctsurf.GenerateCurves();
                    fctsurf.PrepareSurfaceMesh();
                }
        }

        /// <summary>
        /// Reads the same grammar as InitializeFacetSurface and creates the same FacetSurface type
        /// through CreateFacetSurface. The code is separate, so a change to the row rules in one
        /// method does not reach the other.
        /// </summary>
        private Statement InitializeConnectionSurface(Definition def, Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurveid = first.Tokens[1].Value;

            Statement next = GetNextStatement(def, first);

            if (next == null)
                return scurve;

            var facetPointRows = new List<List<PointObject>>();
            int numOfLoopTrials = 0;
            while (numOfLoopTrials < 50)
            {
                numOfLoopTrials += 1;
                if (next.Tokens[0].TokenType != EnumTokenType.Command)
                    break;
                if (next.Tokens[0].CommandType.Type != EnumCommandType.PT)
                    break;
                if (next.Tokens.Count <= 2)
                    break;

                var pointList = new List<PointObject>();
                ParseFacetSurfacePointRow(pointList, next);
                if (pointList.Count < 2)
                    break;
                facetPointRows.Add(pointList);

                var prev = next;
                next = GetNextStatement(def, next);
                if (next == null)
                {
                    next = prev;
                    break;
                }
            }

            if (facetPointRows.Count < 2)
                return scurve;

            var newSurface = CurrentGeometry.CreateFacetSurface(scurveid);

            if (next.Tokens[0].CommandType.Type == EnumCommandType.OUTSIDE && next.Tokens.Count >= 2)
            {
                newSurface.Outside = (Vector3DS)SetOutsideVectorFromCommand(next.Tokens[1].CommandType);
            }

            foreach (var pointRow in facetPointRows)
                newSurface.AddDefinitionPointList(pointRow);

            scurve = next;
            return scurve;
        }

        /// <summary>
        /// Builds a connection surface exactly as BuildFacetSurface does, because the connection
        /// surface is stored as a FacetSurface.
        /// </summary>
        private void BuildConnectionSurface(Definition def)
        {
            if (this.CurrentGeometry.FindSurface(def.Name, out Surface surface))
                if (surface is FacetSurface fctsurf)
                {
                    fctsurf.GenerateCurves();
                    fctsurf.PrepareSurfaceMesh();
                }
        }

        /// <summary>
        /// Reads a room definition. The header holds the name and an optional description. The next
        /// statement is either BOU with limits or RFLCT naming a room to copy limits from. Every
        /// later statement of the definition may add a manipulation: RFLCT, REPEAT, SUBSTRC or ADD.
        /// On success the whole definition is consumed; on any failure the header is returned.
        /// </summary>
        private Statement InitializeRoom(Definition def, Statement first)
        {
            var scurve = first;

            if (first.Tokens.Count <= 1)
                return scurve;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string scurveid = first.Tokens[1].Value;

            string roomDescription = "";
            if (first.Tokens.Count > 2)
            {   // Create description text
                // The description is the original text of every token after the name, concatenated
                // with no separator added between the pieces.
                for (int i = 2; i < first.Tokens.Count; i++)
                    roomDescription += first.Tokens[i].OrginalText;
            }

            // The room is registered in the part before its limits are validated, so a room whose
            // limits fail to parse still exists, but without them.
            var newRoom = CurrentGeometry.CreateRoom(scurveid);
            newRoom.Description = roomDescription;

            Statement next = GetNextStatement(def, first);
            if (next == null)
                return scurve;
            if (next.Tokens[0].TokenType != EnumTokenType.Command)
                return scurve;

            // A second statement that is neither BOU nor RFLCT is accepted without adding limits,
            // and the manipulation loop still runs.
            if (next.Tokens[0].CommandType.Type == EnumCommandType.BOU)
            {
                if (!BuildRoomLimits(newRoom, next))
                    return scurve;
            }
            else if (next.Tokens[0].CommandType.Type == EnumCommandType.RFLCT)
            {
                if (next.Tokens.Count <= 1)
                    return scurve;
                if (!InitializeRoomReflection(newRoom, next))
                    return scurve;
            }

            bool bOk = true;
            Statement lastStatement = next;
            next = GetNextStatement(def, next);

            // Stops at the first manipulation that fails. Statements with unknown commands are
            // skipped but still count as consumed.
            while ((next != null) && (bOk))
            {
                if (next.Tokens.Count > 0)
                {
                    Token token = next.Tokens.First();
                    if (token.CommandType is object)
                    {
                        switch (token.CommandType.Type)
                        {
                            case EnumCommandType.RFLCT:
                                bOk = InitializeReflect(newRoom, next);
                                break;
                            case EnumCommandType.REPEAT:
                                bOk = InitializeMirror(newRoom, next);
                                break;
                            case EnumCommandType.SUBSTRC:
                                bOk = InitializeReduct(newRoom, next);
                                break;
                            case EnumCommandType.ADD:
                                bOk = InitializeAdd(newRoom, next);
                                break;
                        }
                    }
                }

                lastStatement = next;
                next = GetNextStatement(def, next);
            }

            // A failed manipulation returns the header even though the room and any manipulations
            // added before the failure stay in place.
            if (!bOk)
                return scurve;

            scurve = lastStatement;

            return scurve;
        }

        /// <summary>
        /// Adds one limit for each token after the command. Geometry-object tokens other than rooms
        /// are looked up as surfaces, and numeric tokens with exactly one value become numeric
        /// limits; all other tokens are ignored. Succeeds only if the room ends up with at least
        /// one limit, and limits it already had count towards that.
        /// </summary>
        private bool BuildRoomLimits(Room room, Statement first)
        {

            if (first.Tokens.Count <= 1)
                return false;

            for (int i = 1; i < first.Tokens.Count; i++)
            {
                var testToken = first.Tokens[i];
                if (TokenTypeClass.TokenIsGeometryObject(testToken))
                {
                    // Room tokens are geometry objects but are never used as limits here; names
                    // that are not found are skipped without failing.
                    if (testToken.TokenType != EnumTokenType.Room)
                    {
                        if (CurrentGeometry.FindSurface(first.Tokens[i].Value, out Surface surf))
                            room.AddSurfaceLimit(surf);
                    }
                }
                else if (testToken.TokenType == EnumTokenType.DoubleValue)
                {
                    if (testToken.DoubleList.Count == 1)
                        room.AddSurfaceLimit(testToken.DoubleList[0]);
                }
            }

            if (room.Limits.Count <= 0)
                return false;

            return true;
        }

        /// <summary>
        /// Marks the room as reflected and copies the limits of the room named in the second token.
        /// It fails if that room has not been created earlier.
        /// </summary>
        private bool InitializeRoomReflection(Room room, Statement first)
        {
            if (first.Tokens.Count <= 1)
                return false;

            if (!CurrentGeometry.FindRoom(first.Tokens[1].Value, out Room reflectedRoom))
                return false;

            room.IsReflected = true;
            room.CopyLimitsFrom(reflectedRoom);

            return true;
        }

        /// <summary>
        /// Attaches a new temporary room flagged as reflected. The statement's tokens are not read,
        /// so this step always succeeds.
        /// </summary>
        private bool InitializeReflect(Room room, Statement first)
        {
            Room mirroredRoom = CurrentGeometry.CreateRoom("TempRoom");
            mirroredRoom.IsTemporary = true;
            mirroredRoom.IsReflected = true;
            room.RoomManipulations.Add(mirroredRoom);

            return true;
        }

        /// <summary>
        /// Attaches a new temporary room flagged as symmetric. As with a reflection, the
        /// statement's tokens are not read and the step always succeeds.
        /// </summary>
        private bool InitializeMirror(Room room, Statement first)
        {
            Room mirroredRoom = CurrentGeometry.CreateRoom("TempRoom");
            mirroredRoom.IsTemporary = true;
            mirroredRoom.IsSymmetric = true;
            room.RoomManipulations.Add(mirroredRoom);

            return true;
        }

        /// <summary>
        /// Two tokens name an existing room to subtract. More tokens are read as limits of a new
        /// temporary room.
        /// </summary>
        private bool InitializeReduct(Room room, Statement first)
        {
            if (first.Tokens.Count <= 1)
                return false;

            Room reductRoom;
            if (first.Tokens.Count == 2)
            {   // A room object used as reduction 

                // A single named room is used directly: the object the lookup returns is the one
                // added to the manipulations and flagged as a reduction below.
                if (!CurrentGeometry.FindRoom(first.Tokens[1].Value, out reductRoom))
                    return false;
            }
            else
            {   // A temporary room reduction using the limits in the command

                reductRoom = CurrentGeometry.CreateRoom("TempRoom");
                reductRoom.IsTemporary = true;
                // The temporary room is created before its limits are checked, so it remains in
                // the part, until temporary rooms are removed, even when this returns false.
                if (!BuildRoomLimits(reductRoom, first))
                    return false;
            }

            room.RoomManipulations.Add(reductRoom);
            reductRoom.IsReduction = true;

            return true;
        }

        private bool InitializeAdd(Room room, Statement first)
        {
            // An addition needs the command plus at least two limit tokens. With fewer, it fails
            // before any temporary room is created.
            if (first.Tokens.Count <= 2)
                return false;

            // A temporary room addition using the limits in the command
            Room addRoom = CurrentGeometry.CreateRoom("TempRoom");
            addRoom.IsTemporary = true;

            if (!BuildRoomLimits(addRoom, first))
                return false;

            room.RoomManipulations.Add(addRoom);
            addRoom.IsAdd = true;

            return true;
        }

        private void BuildRoom(Definition def)
        {
            if (this.CurrentGeometry.FindRoom(def.Name, out Room room))
                room.GenerateElementaryGeometry();
        }

        /// <summary>
        /// Only a SurfaceObject under the definition's name is prepared; other surface types with
        /// that name are left alone.
        /// </summary>
        private void BuildSurfaceObject(Definition def)
        {
            if (this.CurrentGeometry.FindSurface(def.Name, out Surface surface))
                if (surface is SurfaceObject so)
                    so.Prepare();
        }

        /// <summary>
        /// Reads a surface object: the header holds the name, the next statement is SURFACE
        /// followed by exactly one existing surface, and the statement after that is BOU with
        /// limits. The object is created once the base surface is found; the BOU statement is
        /// reported as consumed only when at least one limit was added.
        /// </summary>
        private Statement InitializeSurfaceObject(Definition def, Statement first)
        {
            var soSurface_NameExpr = first;

            if (first.Tokens.Count <= 1)
                return soSurface_NameExpr;

            first.Tokens[1].TokenType = EnumTokenType.Variable;
            string so1_NameExpr = first.Tokens[1].Value;

            Statement on1_ActSurf = GetNextStatement(def, first);
            if (on1_ActSurf == null)
                return soSurface_NameExpr;

            if (on1_ActSurf.Tokens[0].TokenType != EnumTokenType.Command)
                return soSurface_NameExpr;

            if (on1_ActSurf.Tokens[0].CommandType.Type != EnumCommandType.SURFACE)
                return soSurface_NameExpr;

            if (on1_ActSurf.Tokens.Count != 2)
                return soSurface_NameExpr;

            if (!CurrentGeometry.FindSurface(on1_ActSurf.Tokens[1].Value, out Surface actSurface))
                return soSurface_NameExpr;


            var surfObj = CurrentGeometry.CreateSurfaceObject(so1_NameExpr, actSurface);

            Statement on2_Limits = GetNextStatement(def, on1_ActSurf);
            if (on2_Limits == null)
                return soSurface_NameExpr;
            if (on2_Limits.Tokens[0].TokenType != EnumTokenType.Command)
                return soSurface_NameExpr;
            if (on2_Limits.Tokens[0].CommandType.Type != EnumCommandType.BOU)
                return soSurface_NameExpr;
            if (on2_Limits.Tokens.Count <= 1)
                return soSurface_NameExpr;

            for (int nLimi = 1; nLimi < on2_Limits.Tokens.Count; nLimi++)
            {
                Token token = on2_Limits.Tokens[nLimi];
                if (token.TokenType == EnumTokenType.Surface)
                {
                    // A plain surface token becomes a MustBeBetween limit on the Y axis; a name
                    // that is not found adds nothing.
                    if (CurrentGeometry.FindSurface(on2_Limits.Tokens[nLimi].Value, out Surface btwSurf))
                        surfObj.AddSurfaceLimit(new SurfaceLimit(btwSurf, GeometryRestrictions.MustBeBetween, EnumIntersectPlane.Y));
                }
                else if (token.TokenType == EnumTokenType.Limit)
                {
                    // A limit token either refers to a surface, which is then used with the
                    // token's own restriction and axis, or carries a numeric value on its axis. If
                    // it has neither, it adds nothing.
                    if (token.RefToken != null)
                    {
                        if (CurrentGeometry.FindSurface(on2_Limits.Tokens[nLimi].RefToken?.Value, out Surface limit))
                            surfObj.AddSurfaceLimit(new SurfaceLimit(limit, token.LimitRestriction, token.LimitAxis));
                    }
                    else if (token.LimitValue.HasValue)
                    {
                        surfObj.AddSurfaceLimit(new SurfaceLimit(token.LimitAxis, (double)token.LimitValue, token.LimitRestriction));
                    }
                }
            }

            // Without limits, the surface object still exists in the part, but only the header is
            // consumed, so the SURFACE and BOU statements are revisited by the main loop.
            if (surfObj.LimitSurfaces.Count <= 0)
                return soSurface_NameExpr;

            soSurface_NameExpr = on2_Limits;

            return soSurface_NameExpr;
        }

        /// <summary>
        /// Translates a side-condition token into the curve's side code. A tangent condition also
        /// copies the tangent value and axis, and any other token type leaves the side code
        /// unchanged.
        /// </summary>
        private void SetSideCondition(Curve scurve, Token token)
        {
            switch (token.TokenType)
            {
                case EnumTokenType.SideCodeMainFrame:
                    scurve.SideCode = EnumSideCode.MainFrameCurve;
                    break;
                case EnumTokenType.SideCodePlane:
                    scurve.SideCode = EnumSideCode.FlatCurve;
                    break;
                case EnumTokenType.KnuckleLine:
                    scurve.SideCode = EnumSideCode.KnuckleLine;
                    break;
                case EnumTokenType.KnuckleLineFreeIn:
                    scurve.SideCode = EnumSideCode.KnuckleLineOpen;
                    break;
                case EnumTokenType.SideCodeTangent:
                    scurve.SideCode = EnumSideCode.MatchTangent;
                    scurve.SideTangentValue = token.TangentValue;
                    scurve.SideTangentAxis = token.TangentAxis;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a three-point projection plane for a curve projected onto a general plane and
        /// stores it on the curve. Its rules for an optional leading axis token and for slot
        /// numbering are the same as in ParsePlaneThrough. Points may come from coordinates or from
        /// curve intersections, and a plane token replaces the working plane with the referenced
        /// one.
        /// </summary>
        private void ParseProjectionPlane(Curve scurve, Statement next)
        {
            PlaneObject plane = new PlaneObject();
            int startValue = 1, subvalue = 1;
            Token token = next.Tokens[1];
            if (token.TokenType == EnumTokenType.Command)
            {
                if (token.CommandType.Type == EnumCommandType.XY || token.CommandType.Type == EnumCommandType.XZ || token.CommandType.Type == EnumCommandType.YZ)
                {
                    plane.PlaneType = EnumPlaneType.UnitNormalValue;
                    subvalue = 2;
                    startValue = 2;
                    plane.Axis = SProjectionHelper.ToEnumIntersection(token.CommandType.Type);
                }
            }

            for (int i1 = startValue; i1 < next.Tokens.Count; i1++)
            {
                token = next.Tokens[i1];

                // Coordinate tokens are stored directly from their value lists at slot i1 -
                // subvalue.
                if (token.TokenType == EnumTokenType.Point3D || token.TokenType == EnumTokenType.Point2D)
                    plane.SetPoint3D(i1 - subvalue, token.DoubleList);
                else if (token.TokenType == EnumTokenType.DoubleValue)
                {
                    plane.PlaneType = EnumPlaneType.UnitNormalDistanceToOrigin;
                    plane.Value = token.DoubleList[0];
                }
                else if (token.TokenType == EnumTokenType.Intersection)
                {
                    CurvePoint scurvepoint = null;
                    Curve firstCurve = null;
                    bool bFoundCurve = false;

                    // An intersection token names its first curve in RefToken; when that curve is
                    // not found, no point is produced for this token.
                    if (token.RefToken != null)
                    {
                        bFoundCurve = this.CurrentGeometry.FindCurve(token.RefToken.Value, out firstCurve);
                    }

                    if (bFoundCurve)
                    {
                        if (token.CommandTypeIn == EnumCommandType.ATREF)
                        {
                            // ATREF takes an existing curve point by index, and the command value
                            // is cast to int, so 2.9 becomes index 2.
                            scurvepoint = firstCurve.CreateReferencePoint(EnumPointIndexReferenceType.CurvePoint,
                                (int)token.CommandValue);
                        }
                        else if (token.IntersectPlane == EnumIntersectPlane.PLANIN)
                        {
                            // PLANIN intersects the referenced curve with the projection of the
                            // curve being defined.
                            scurvepoint = firstCurve.IntersectProjection(scurve);
                        }
                        else if (token.IntersectPlane == EnumIntersectPlane.C || token.CommandType.Type == EnumCommandType.ATi)
                        {
                            // Curve-to-curve cases need a second reference. ATi places the point
                            // with the token's plane, sign and value, and the plain C case uses
                            // the crossing of the two curves.
                            if (token.RefToken2 != null)
                            {
                                this.CurrentGeometry.FindCurve(token.RefToken2.Value, out Curve secondCurve);
                                if (token.CommandType.Type == EnumCommandType.ATi)
                                {
                                    scurvepoint = firstCurve.CreatePointAtIntersectionRef(secondCurve, token.IntersectPlane, token.IntersectAsign, token.IntersectValue);
                                }
                                else
                                {
                                    scurvepoint = firstCurve.IntersectCurveCurve(secondCurve);
                                }
                            }
                        }
                        else
                        {
                            // Any other intersection cuts the referenced curve's segments with the
                            // plane, sign and value given in the token.
                            scurvepoint = firstCurve.Intersect(firstCurve.Segments, token.IntersectPlane, token.IntersectAsign, token.IntersectValue, scurve);
                        }
                    }
                    if (scurvepoint is object)
                    {
                        if (token.RefToken != null)
                        {
                            if (token.RefToken2 != null)
                            {
                                // The expression records the source names; for example, references
                                // C1 and C2 give "C1/C2".
                                scurvepoint.Expression = token.RefToken.Value + "/" + token.RefToken2.Value;
                            }
                            else
                            {
                                scurvepoint.Expression = token.RefToken.Value;
                            }
                        }
                        scurvepoint.Name = token.Value;
                        // The point's X, Y and Z are copied into a new list, which goes into the
                        // same slot a coordinate token at this position would fill.
                        var doubleList = new List<double>();
                        doubleList.Add(scurvepoint.Point3D.X);
                        doubleList.Add(scurvepoint.Point3D.Y);
                        doubleList.Add(scurvepoint.Point3D.Z);
                        plane.SetPoint3D(i1 - subvalue, doubleList);
                    }
                }
                else if (token.TokenType == EnumTokenType.Plane)
                    if (token.RefToken is object)
                        if (this.CurrentGeometry.FindPlane(token.RefToken.Value, out PlaneObject refPlane))
                            plane = refPlane;
            }

            plane.SetP1P2P3();
            scurve.ProjectionPlane3Point = plane;
        }

        /// <summary>
        /// Adds, in token order, each Curve token whose name is found in the part; all other tokens
        /// and unknown names are skipped.
        /// </summary>
        private void ParseSurfaceCurves(Surface surface, Statement next)
        {
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];

                if (token.TokenType == EnumTokenType.Curve)
                    if (this.CurrentGeometry.FindCurve(token.Value, out Curve bCurve))
                        surface.AddCurve(bCurve);
            }
        }

        /// <summary>
        /// Wraps each listed surface in a TransformedSurface that starts with no axis, an Unknown
        /// modification and a new vector. When the token right after the surface is a
        /// Transformation, its axis, vector and type are copied onto the wrapper. Names that are
        /// not found are skipped.
        /// </summary>
        private void ParseSurfaceSurfaces(SurfaceCombined combSurf, Statement next)
        {
            for (int i = 1; i < next.Tokens.Count; i++)
            {
                Token token = next.Tokens[i];

                if (TokenTypeClass.TokenIsGeometryObject(token))
                    if (this.CurrentGeometry.FindSurface(token.Value, out Surface surf))
                    {
                        var tranzSurf = new TransformedSurface(surf)
                        {
                            Axis = EnumIntersectPlane.NONE,
                            Modification = EnumTransformationType.Unknown,
                            TransformationVector = new Vector3DS()
                        };

                        if (i < next.Tokens.Count - 1)
                        {
                            Token transToken = next.Tokens[i + 1];
                            if (transToken.TokenType == EnumTokenType.Transformation)
                            {
                                tranzSurf.Axis = transToken.TransformationData.Axis;
                                tranzSurf.TransformationVector = (Vector3DS)transToken.TransformationData.TransformationVector;
                                tranzSurf.Modification = transToken.TransformationData.Type;
                            }
                        }

                        combSurf.AddSurfaceToCombine(tranzSurf);
                    }
            }
        }

        /// <summary>
        /// Reads the tokens of one statement as points of a curve. The flag chooses between curve
        /// points and projection points, although a TangentFunction always receives curve points.
        /// Modifier tokens carry over between points. An angle or rounding token sets the out
        /// values of the point just created and is kept as the in values of the next one. For
        /// example, in the sequence point A, angle α, point B, A receives AngleOut from α and B
        /// receives AngleIn from α.
        /// </summary>
        private void ParseProjectionOrCurvePoints(Curve scurve, Statement next, bool bAddToCurvePoints)
        {
            Token angleToken = null;
            Token factorToken = null;
            CurvePoint newCurvePoint = null;
            bool bIsKnucklePt = false;
            bool bIsTangentFunction = scurve is TangentFunction;

            // CHANGE copies every curve point of the named curve and projects each copy onto this
            // curve. It applies only when curve points are being read, and the rest of the
            // statement is then ignored.
            if ((next.Tokens[1].TokenType == EnumTokenType.Command) &&
                 (next.Tokens[1].CommandType.Type == EnumCommandType.CHANGE))
            {
                if (next.Tokens.Count <= 2 ||
                    !(CurrentGeometry.FindCurve(next.Tokens[2].Value, out Curve secondCurve)) ||
                    !bAddToCurvePoints)
                    return;

                foreach (var cPoint in secondCurve.CurvePoints)
                {
                    var newPoint = new CurvePoint(cPoint);
                    // Copies go straight into CurvePoints rather than through AddCurvePoint, and
                    // each copy is projected after it has been added.
                    scurve.CurvePoints.Add(newPoint);

                    Point3DS p3s = (Point3DS)newPoint.Point3D;
                    scurve.ProjectPoint(ref p3s, false);
                    newPoint.Point3D = (Point3D)p3s;
                }

                return;
            }

            for (int i1 = 1; i1 < next.Tokens.Count; i1++)
            {
                Token tokenI1 = next.Tokens[i1];
                // These sorting and knuckle tokens change how the points are treated but produce
                // no point. The knuckle flag is never reset, so it applies to every point that
                // follows it in the statement.
                if (tokenI1.TokenType == EnumTokenType.SkipSorting)
                {
                    if (bAddToCurvePoints)
                        scurve.DoSortCurvePoints = false;
                    else
                        scurve.DoSortProjectionPoints = false;
                }
                else if (tokenI1.TokenType == EnumTokenType.BestFitSorting)
                    scurve.SortCriterion = EnumSortCriterion.BESTFIT;
                else if (tokenI1.TokenType == EnumTokenType.BestFitSortingKeepEnds)
                    scurve.SortCriterion = EnumSortCriterion.BESTFIT_KEEP_ENDS;
                else if (tokenI1.TokenType == EnumTokenType.KnucklePoints)
                    bIsKnucklePt = true;
                else if (!(tokenI1.DoubleList is null))
                {
                    // Coordinate points are made by the curve's Create methods; unlike the
                    // intersection, curve and reference-point branches, this branch makes no
                    // separate Add call.
                    if (bAddToCurvePoints)
                    {
                        newCurvePoint = scurve.CreateCurvePoint(tokenI1.DoubleList);
                    }
                    else
                    {
                        if (bIsTangentFunction)
                        {
                            newCurvePoint = scurve.CreateCurvePoint(tokenI1.DoubleList);
                        }
                        else
                            newCurvePoint = scurve.CreateProjectionPoint(tokenI1.DoubleList);
                    }

                    if (newCurvePoint is object)
                    {
                        newCurvePoint.Expression = tokenI1.Value;
                        // Here the knuckle code is set before the pending angle token is applied,
                        // so a pending angle replaces AngleInCode. In the later branches the
                        // knuckle code is set last and wins.
                        if (bIsKnucklePt)
                        {
                            newCurvePoint.AngleInCode = EnumAngleCode.KnucklePoint;
                            newCurvePoint.AngleOutCode = EnumAngleCode.KnucklePoint;
                        }
                        if (!(factorToken is null))
                        {
                            UpdateSPointCommand(newCurvePoint, factorToken, true);
                            factorToken = null;
                        }
                        if (!(angleToken is null))
                        {
                            newCurvePoint.AngleIn = angleToken.AngleIn;
                            newCurvePoint.AngleInCode = angleToken.AngleInCode;
                            angleToken = null;
                        }
                    }
                }
                else if (tokenI1.TokenType == EnumTokenType.Intersection)
                {
                    // Tangent functions take no intersection points, so the token is skipped for
                    // them.
                    if (!bIsTangentFunction)
                    {
                        Curve firstCurve = null; ;
                        Curve secondCurve = null;
                        bool bFoundCurve = false;

                        if (tokenI1.RefToken != null)
                            bFoundCurve = this.CurrentGeometry.FindCurve(tokenI1.RefToken.Value, out firstCurve);

                        if (bFoundCurve)
                        {
                            if (tokenI1.CommandTypeIn == EnumCommandType.ATREF)
                            {
                                newCurvePoint = firstCurve.CreateReferencePoint(EnumPointIndexReferenceType.CurvePoint,
                                (int)tokenI1.CommandValue);
                            }
                            else if (tokenI1.CommandTypeIn == EnumCommandType.ATZERO)
                            {
                                // ATZERO takes an existing intersection reference of the curve by
                                // index, and the command value is cast to int.
                                newCurvePoint = firstCurve.CreateReferencePoint(EnumPointIndexReferenceType.Intersection,
                                (int)tokenI1.CommandValue);
                            }
                            else if (tokenI1.IntersectPlane == EnumIntersectPlane.PLANIN)
                            {
                                newCurvePoint = firstCurve.IntersectProjection(scurve);
                            }
                            else if (tokenI1.IntersectPlane == EnumIntersectPlane.C || tokenI1.CommandType.Type == EnumCommandType.ATi)
                            {
                                if (tokenI1.RefToken2 != null)
                                {
                                    secondCurve = null;
                                    bFoundCurve = CurrentGeometry.FindCurve(tokenI1.RefToken2.Value, out secondCurve);
                                    if (bFoundCurve)
                                    {
                                        if (tokenI1.CommandType.Type == EnumCommandType.ATi)
                                        {
                                            newCurvePoint = firstCurve.CreatePointAtIntersectionRef(secondCurve,
                                                tokenI1.IntersectPlane, tokenI1.IntersectAsign, tokenI1.IntersectValue);
                                        }
                                        else if (tokenI1.IntersectPlane == EnumIntersectPlane.C && tokenI1.IntersectRestriction != EnumIntersectPlane.NONE)
                                        {
                                            newCurvePoint = firstCurve.CreatePointAtIntersectionRef(secondCurve,
                                                tokenI1.IntersectRestriction, tokenI1.IntersectAsign, tokenI1.IntersectValue);
                                            if (newCurvePoint is null)
                                            {
                                                newCurvePoint = secondCurve.CreatePointAtIntersectionRef(firstCurve,
                                                    tokenI1.IntersectRestriction, tokenI1.IntersectAsign, tokenI1.IntersectValue);
                                            }
                                        }
                                        else
                                        {
                                            newCurvePoint = firstCurve.IntersectCurveCurve(secondCurve);
                                        }
                                    }
                                    else
                                    {
                                        // When the second name is not a curve, it is tried as a
                                        // point, and the point is resolved against the first curve
                                        // and this curve.
                                        bFoundCurve = this.CurrentGeometry.FindPoint(tokenI1.RefToken2.Value, out PointObject refPointObj);
                                        if (bFoundCurve)
                                        {
                                            newCurvePoint = firstCurve.IntersectCurvePoint(refPointObj, scurve);
                                        }
                                    }

                                }
                            }
                            else
                            {
                                newCurvePoint = firstCurve.Intersect(firstCurve.Segments, tokenI1.IntersectPlane,
                                    tokenI1.IntersectAsign, tokenI1.IntersectValue, scurve);
                            }
                        }

                        if (newCurvePoint is object)
                        {
                            if (tokenI1.RefToken != null)
                            {
                                if (tokenI1.RefToken2 != null)
                                {
                                    newCurvePoint.Expression = tokenI1.RefToken.Value +
                                                                "/" + tokenI1.RefToken2.Value;
                                }
                                else
                                {
                                    newCurvePoint.Expression = tokenI1.RefToken.Value;
                                }
                            }
                            if (!(factorToken is null))
                            {
                                UpdateSPointCommand(newCurvePoint, factorToken, true);
                                factorToken = null;
                            }
                            if (!(angleToken is null))
                            {
                                newCurvePoint.AngleIn = angleToken.AngleIn;
                                newCurvePoint.AngleInCode = angleToken.AngleInCode;
                                angleToken = null;
                            }
                            if (bIsKnucklePt)
                            {
                                newCurvePoint.AngleInCode = EnumAngleCode.KnucklePoint;
                                newCurvePoint.AngleOutCode = EnumAngleCode.KnucklePoint;
                            }
                            newCurvePoint.Name = tokenI1.Value;
                            // A new curve point remembers the curves it was made from, so each
                            // curve that was found is recorded on it.
                            if (bAddToCurvePoints)
                            {
                                scurve.AddCurvePoint(newCurvePoint);
                                if (firstCurve is object)
                                    newCurvePoint.AddIntersectionCurve(firstCurve);
                                if (secondCurve is object)
                                    newCurvePoint.AddIntersectionCurve(secondCurve);
                            }
                            else
                                scurve.AddProjectionPoint(newCurvePoint);
                        }
                    }
                }
                else if (tokenI1.TokenType == EnumTokenType.Curve)
                {
                    // A curve token yields one point. A tangent function derives it with
                    // CurvePointFromCurve; any other curve intersects the named curve with this
                    // curve's projection.
                    if (CurrentGeometry.FindCurve(tokenI1.Value, out Curve secondCurve))
                    {
                        if (bIsTangentFunction)
                        {
                            newCurvePoint = (scurve as TangentFunction).CurvePointFromCurve(secondCurve);
                        }
                        else
                            newCurvePoint = secondCurve.IntersectProjection(scurve);

                        if (newCurvePoint is object)
                        {
                            // The point inherits the tangent function of the curve it came from,
                            // if that curve has one.
                            if (secondCurve.TangentFunction is object)
                            {
                                newCurvePoint.TangentFunction = secondCurve.TangentFunction;
                            }
                            if (tokenI1.RefToken != null)
                            {
                                if (tokenI1.RefToken2 != null)
                                {
                                    newCurvePoint.Expression = tokenI1.RefToken.Value +
                                                                "/" + tokenI1.RefToken2.Value;
                                }
                                else
                                {
                                    newCurvePoint.Expression = tokenI1.RefToken.Value;
                                }
                            }
                            else
                            {
                                newCurvePoint.Expression = tokenI1.Value;
                            }
                            if (!(factorToken is null))
                            {
                                UpdateSPointCommand(newCurvePoint, factorToken, true);
                                factorToken = null;
                            }
                            if (!(angleToken is null))
                            {
                                newCurvePoint.AngleIn = angleToken.AngleIn;
                                newCurvePoint.AngleInCode = angleToken.AngleInCode;
                                angleToken = null;
                            }
                            if (bIsKnucklePt)
                            {
                                newCurvePoint.AngleInCode = EnumAngleCode.KnucklePoint;
                                newCurvePoint.AngleOutCode = EnumAngleCode.KnucklePoint;
                            }
                            newCurvePoint.Name = tokenI1.Value;
                            if (bAddToCurvePoints)
                            {
                                scurve.AddCurvePoint(newCurvePoint);
                                if (!(secondCurve is null))
                                    newCurvePoint.AddIntersectionCurve(secondCurve);
                            }
                            else if (bIsTangentFunction)
                            {
                                scurve.AddCurvePoint(newCurvePoint);
                            }
                            else
                                scurve.AddProjectionPoint(newCurvePoint);
                        }
                    }
                }
                else if (tokenI1.TokenType == EnumTokenType.RefPoint)
                {
                    if (CurrentGeometry.FindPoint(tokenI1.Value, out PointObject pointObj))
                    {
                        // newCurvePoint is cleared when the lookup fails, so an unknown point
                        // name adds nothing.
                        newCurvePoint = new CurvePoint(pointObj);
                    }
                    else
                        newCurvePoint = null;

                    if (newCurvePoint is object)
                    {
                        if (!(factorToken is null))
                        {
                            UpdateSPointCommand(newCurvePoint, factorToken, true);
                            factorToken = null;
                        }
                        if (!(angleToken is null))
                        {
                            newCurvePoint.AngleIn = angleToken.AngleIn;
                            newCurvePoint.AngleInCode = angleToken.AngleInCode;
                            angleToken = null;
                        }
                        if (bIsKnucklePt)
                        {
                            newCurvePoint.AngleInCode = EnumAngleCode.KnucklePoint;
                            newCurvePoint.AngleOutCode = EnumAngleCode.KnucklePoint;
                        }
                        newCurvePoint.Name = tokenI1.Value;
                        if (bAddToCurvePoints)
                            scurve.AddCurvePoint(newCurvePoint);
                        else
                            scurve.AddProjectionPoint(newCurvePoint);
                    }
                }
                else if (tokenI1.TokenType == EnumTokenType.AngleInOut)
                {
                    // The angle token is kept for the next point's in-angle and sets the out-angle
                    // of the point just created. Clearing newCurvePoint then stops a second
                    // modifier from changing that point again.
                    angleToken = tokenI1;
                    if (!(newCurvePoint is null))
                    {
                        newCurvePoint.AngleOut = tokenI1.AngleOut;
                        newCurvePoint.AngleOutCode = tokenI1.AngleOutCode;
                        newCurvePoint = null;
                    }
                }
                else if (tokenI1.TokenType == EnumTokenType.Command)
                {
                    // Any other command token is kept as the rounding for the next point's in side
                    // and also sets the out side of the current point, if there is one.
                    // newCurvePoint is not cleared here.
                    factorToken = tokenI1;
                    if (!(newCurvePoint is null))
                    {
                        UpdateSPointCommand(newCurvePoint, factorToken, false);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the tokens after PT into one row of facet points. The tokens may be coordinates
        /// with at least three values, curve intersections, named points, or offset expressions.
        /// lastPointObj is carried from token to token and is never reset, and it is appended after
        /// each token while it is non-null.
        /// </summary>
        private void ParseFacetSurfacePointRow(List<PointObject> points, Statement next)
        {
            PointObject lastPointObj = null;
            for (int i1 = 1; i1 < next.Tokens.Count; i1++)
            {
                Token token = next.Tokens[i1];

                if (token.DoubleList is object)
                {
                    if (token.DoubleList.Count >= 3)
                    {
                        // Coordinate points are new objects that are not created through the part;
                        // entries beyond the third are ignored.
                        lastPointObj = new PointObject();
                        lastPointObj.X = token.DoubleList[0];
                        lastPointObj.Y = token.DoubleList[1];
                        lastPointObj.Z = token.DoubleList[2];
                    }
                }
                else if (token.TokenType == EnumTokenType.Intersection)
                {
                    Curve firstCurve = null;
                    bool bFoundCurve = false;

                    if (token.RefToken != null)
                    {
                        bFoundCurve = this.CurrentGeometry.FindCurve(token.RefToken.Value, out firstCurve);
                    }

                    if (bFoundCurve)
                    {
                        if (token.IntersectPlane == EnumIntersectPlane.C)
                        {
                            if (token.RefToken2 != null)
                            {
                                this.CurrentGeometry.FindCurve(token.RefToken2.Value, out Curve secondCurve);
                                lastPointObj = firstCurve.IntersectCurveCurve(secondCurve);
                            }
                        }
                        else
                        {
                            // Unlike the curve-point parser, no projection curve is passed, so the
                            // cut uses only the plane, sign and value in the token.
                            lastPointObj = firstCurve.Intersect(firstCurve.Segments, token.IntersectPlane,
                                token.IntersectAsign, token.IntersectValue);
                        }
                    }

                    if (lastPointObj is object)
                    {
                        lastPointObj.Name = token.Value;
                    }
                }
                else if (token.TokenType == EnumTokenType.RefPoint)
                {
                    if (CurrentGeometry.FindPoint(token.Value, out PointObject pointObj))
                    {
                        // A copy of the named point is used, so renaming it here does not change
                        // the stored point.
                        lastPointObj = new PointObject(pointObj);
                        lastPointObj.Name = token.Value;
                    }
                }
                else if (token.TokenType == EnumTokenType.Command)
                {
                    // Offset expressions are parsed as in ParsePoint, but this point is created
                    // through the part. Its coordinates are filled only when the reference point
                    // exists.
                    lastPointObj = CurrentGeometry.CreatePoint();
                    lastPointObj.Expression = token.Value;
                    var xyz = token.Value.Split("(), ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (xyz.Length > 0)
                    {
                        var refPointName = xyz[0];
                        CurrentGeometry.FindPoint(refPointName, out PointObject refPointObj);
                        if (refPointObj is object)
                        {
                            lastPointObj.X = refPointObj.X;
                            lastPointObj.Y = refPointObj.Y;
                            lastPointObj.Z = refPointObj.Z;
                            for (int i2 = 1; i2 < xyz.Length; i2++)
                            {
                                UpdatePoint(lastPointObj, refPointObj, xyz[i2]);
                            }

                            token.TokenType = EnumTokenType.Point3D;
                        }
                    }
                }

                if (lastPointObj is object)
                    points.Add(lastPointObj);
            }
        }

        /// <summary>
        /// Applies a rounding command to one side of a point: bIn selects the token's in or out
        /// command type, and ROMean is stored as ROMoy. A command value fixes the radius. The
        /// radius is shared by both sides, so the last call with a value wins. For example, an
        /// in-rounding of ROLead with value 0.5 gives RoundTypeIn ROLead, IsRadiusFixed true and
        /// RoundRadius 0.5.
        /// </summary>
        private static void UpdateSPointCommand(CurvePoint scurvepoint, Token token, bool bIn)
        {
            if (bIn)
            {
                if (token.CommandTypeIn == EnumCommandType.ROFoll)
                    scurvepoint.RoundTypeIn = EnumRoundCode.ROFoll;
                else if (token.CommandTypeIn == EnumCommandType.ROLead)
                    scurvepoint.RoundTypeIn = EnumRoundCode.ROLead;
                else if (token.CommandTypeIn == EnumCommandType.ROMean)
                    scurvepoint.RoundTypeIn = EnumRoundCode.ROMoy;
            }
            else
            {
                if (token.CommandTypeOut == EnumCommandType.ROFoll)
                    scurvepoint.RoundTypeOut = EnumRoundCode.ROFoll;
                else if (token.CommandTypeOut == EnumCommandType.ROLead)
                    scurvepoint.RoundTypeOut = EnumRoundCode.ROLead;
                else if (token.CommandTypeOut == EnumCommandType.ROMean)
                    scurvepoint.RoundTypeOut = EnumRoundCode.ROMoy;
            }

            if (token.HasCommandValue)
            {
                scurvepoint.IsRadiusFixed = true;
                scurvepoint.RoundRadius = token.CommandValue;
            }
        }

        /// <summary>
        /// Creates a standalone point from the third token of a POINT statement. The token may hold
        /// coordinates, a curve intersection, or an offset expression based on a named point. The
        /// out value stays null when nothing is produced.
        /// </summary>
        private void ParsePoint(List<Token> tokens, out PointObject scurvepoint)
        {
            scurvepoint = null;

            if (tokens.Count <= 2)
                return;

            Token token = tokens[2];
            if (token.DoubleList != null)
            {
                // Fewer than three coordinates produce no point; values beyond the third are
                // ignored.
                if (token.DoubleList.Count >= 3)
                {
                    scurvepoint = CurrentGeometry.CreatePoint();
                    scurvepoint.Expression = token.Value;
                    scurvepoint.X = token.DoubleList[0];
                    scurvepoint.Y = token.DoubleList[1];
                    scurvepoint.Z = token.DoubleList[2];

                    return;
                }
            }
            else if (token.TokenType == EnumTokenType.Intersection)
            {
                Curve firstCurve = null;
                Curve secondCurve = null;
                bool bFoundCurve = false;

                if (token.RefToken != null)
                {
                    bFoundCurve = this.CurrentGeometry.FindCurve(token.RefToken.Value, out firstCurve);
                }

                if (bFoundCurve)
                {
                    if (token.CommandTypeIn == EnumCommandType.ATREF)
                    {
                        scurvepoint = firstCurve.CreateReferencePoint(EnumPointIndexReferenceType.CurvePoint,
                            (int)token.CommandValue);
                    }
                    else if (token.CommandTypeIn == EnumCommandType.ATZERO)
                    {
                        scurvepoint = firstCurve.CreateReferencePoint(EnumPointIndexReferenceType.Intersection,
                            (int)token.CommandValue);
                    }
                    else if (token.IntersectPlane == EnumIntersectPlane.C || token.CommandType.Type == EnumCommandType.ATi)
                    {
                        if (token.RefToken2 != null)
                        {
                            CurrentGeometry.FindCurve(token.RefToken2.Value, out secondCurve);
                            if (token.CommandType.Type == EnumCommandType.ATi)
                            {
                                scurvepoint = firstCurve.CreatePointAtIntersectionRef(secondCurve, token.IntersectPlane, token.IntersectAsign, token.IntersectValue);
                            }
                            else
                            {
                                scurvepoint = firstCurve.IntersectCurveCurve(secondCurve);
                            }
                        }
                    }
                    else
                    {
                        scurvepoint = firstCurve.Intersect(firstCurve.Segments, token.IntersectPlane,
                            token.IntersectAsign, token.IntersectValue);
                    }
                }

                if (scurvepoint is object)
                {
                    scurvepoint.Name = token.Value;
                    // Intersection points are made by curve methods rather than by CreatePoint, so
                    // they are appended to the part's Points here. Each curve they came from also
                    // records a curve point at the same location.
                    CurrentGeometry.Points.Add(scurvepoint);
                    if (firstCurve is object)
                        firstCurve.IntersectionReferences.Add(new CurvePoint(scurvepoint.Point3D));
                    if (secondCurve is object)
                    {
                        secondCurve.IntersectionReferences.Add(new CurvePoint(scurvepoint.Point3D));
                    }
                }
            }
            else if (token.TokenType == EnumTokenType.Command)
            {
                // The point is registered before its reference is resolved, so an unknown
                // reference name leaves a point whose coordinates are never set here.
                scurvepoint = CurrentGeometry.CreatePoint();
                scurvepoint.Expression = token.Value;
                // The expression is split on parentheses, commas and spaces. For example,
                // P1(x+2,z-1) splits into P1, x+2 and z-1. The first part names the reference
                // point, and each later part offsets one coordinate.
                var xyz = token.Value.Split("(), ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (xyz.Length > 0)
                {
                    var refPointName = xyz[0];
                    CurrentGeometry.FindPoint(refPointName, out PointObject refPointObj);
                    if (refPointObj is object)
                    {
                        scurvepoint.X = refPointObj.X;
                        scurvepoint.Y = refPointObj.Y;
                        scurvepoint.Z = refPointObj.Z;
                        for (int i1 = 1; i1 < xyz.Length; i1++)
                        {
                            UpdatePoint(scurvepoint, refPointObj, xyz[i1]);
                        }

                        // Once the point is resolved, the token is retyped as Point3D in place.
                        token.TokenType = EnumTokenType.Point3D;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one offset such as x+2 or z-1 to a coordinate. The axis is the first character,
        /// and the offset is added to or subtracted from the reference point's value for that axis.
        /// Text is lowercased first, so X+2 behaves like x+2. A '+' anywhere takes precedence over
        /// '-', and an axis letter other than x, y or z changes nothing.
        /// </summary>
        private void UpdatePoint(PointObject scurvepoint, PointObject refPointObj, string updateString)
        {
            var s1 = updateString.ToLower();

            if (s1.Contains('+'))
            {
                // The substring keeps the '+' sign, which NumberStyles.Any accepts. With
                // InvariantCulture, x+2.5 parses as 2.5 on any system locale and gives X = ref.X +
                // 2.5.
                if (double.TryParse(s1.Substring(s1.IndexOf('+')), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double addOffset))
                {
                    switch (s1[0])
                    {
                        case 'x':
                            scurvepoint.X = refPointObj.X + addOffset;
                            break;
                        case 'y':
                            scurvepoint.Y = refPointObj.Y + addOffset;
                            break;
                        case 'z':
                            scurvepoint.Z = refPointObj.Z + addOffset;
                            break;
                    }
                }
            }
            else if (s1.Contains('-'))
            {
                // The '-' itself is skipped and the parsed magnitude is subtracted, so z-1 gives Z
                // = ref.Z - 1. If the text after the '-' does not parse, the coordinate stays as
                // copied from the reference.
                if (double.TryParse(s1.Substring(s1.IndexOf('-') + 1), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double subOffset))
                {
                    switch (s1[0])
                    {
                        case 'x':
                            scurvepoint.X = refPointObj.X - subOffset;
                            break;
                        case 'y':
                            scurvepoint.Y = refPointObj.Y - subOffset;
                            break;
                        case 'z':
                            scurvepoint.Z = refPointObj.Z - subOffset;
                            break;
                    }
                }
            }
        }
    }
}
