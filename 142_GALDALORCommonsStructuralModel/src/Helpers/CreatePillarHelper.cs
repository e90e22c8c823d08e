/*
 * Creates pillars on a structural object and gives each a straight wire between the ends of its
 * path. CreatePillarConcept makes the pillar and a CurvePath from up to two optional points.
 * BuildTopology then builds the path geometry, replaces the wire with a single co-edge from the
 * path's StartPoint to its EndPoint, and checks the path according to its concrete type. Both
 * public entry points catch every exception, log it, and return an Error ResultItem instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class CreatePillarHelper
    {
        private static Pillar CreatePillar(StructuralObject structure, string scriptableName)
        {
            return structure.CreatePillar(scriptableName);
        }

        public static ResultItem CreatePillarConcept(StructuralObject structure, Stiffener stiffenerValues,
            Point3D? startPoint = null, Point3D? endPoint = null)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                using (new InitializationScope())
                {
                    // The stiffener's Name becomes the pillar's scriptable name; no other
                    // stiffener value is read here.
                    var pillar = CreatePillar(structure: structure, scriptableName: stiffenerValues.Name);

                    // Each optional point that is given adds one entry, in start-then-end order,
                    // so the path can hold zero, one or two points; with only endPoint set it
                    // holds that single point.
                    var clickPoints = new List<CurvePoint>();

                    if (startPoint != null)
                    {
                        clickPoints.Add(new CurvePoint((Point3D)startPoint));
                    }

                    if (endPoint != null)
                    {
                        clickPoints.Add(new CurvePoint((Point3D)endPoint));
                    }

                    var linePath = new CurvePath();
                    foreach (var p in clickPoints)
                    {
                        linePath.CreateNonRelationalCurvePoint(p);
                    }

                    // Both using scopes are disposed when the block exits, whether it returns
                    // normally or throws.
                    pillar.Path = linePath;                    

                    return new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = pillar };
                }
            }
            catch (Exception ex)
            {
                // The log entry records the current method and the full exception, while the
                // caller only gets ex.Message in the result.
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
                return new ResultItem() { Status = ResultStatus.Error, Message = "Error occured when adding pillar: " + ex.Message };
            }
        }

        /// <summary>
        /// Fails when the curve wrapper or its inner curve is null, or when the inner curve has no
        /// points; otherwise Completed.
        /// </summary>
        private static ResultItem ValidateCurvePath(CurvePath curvePath)
        {
            if (curvePath.Curve == null || curvePath.Curve.Curve == null)
            {
                return new ResultItem() { Status = ResultStatus.Error, Message = "Curve path has no Curve concept." };
            }
            if (!curvePath.Curve.Curve.CurvePoints.Any())
            {
                return new ResultItem() { Status = ResultStatus.Error, Message = "Curve path has no curve points." };
            }

            return new ResultItem() { Status = ResultStatus.Completed };
        }

        private static ResultItem ValidateClickPoints(List<Point3D> clickPoints)
        {
            if (!clickPoints.Any())
            {
                return new ResultItem() { Status = ResultStatus.Error, Message = "Collection of click points is empty. Cannot add face plate stiffener." };
            }

            return new ResultItem() { Status = ResultStatus.Completed };
        }

        private static ResultItem ValidatePathReferences(IEnumerable<ReferencePathObject> references)
        {
            if (!references.Any())
            {
                return new ResultItem() { Status = ResultStatus.Error, Message = "Collection of path references is empty. Cannot add face plate stiffener." };
            }

            return new ResultItem() { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Checks if the path is valid and can be used to build the topology.
        /// </summary>
        /// <param name="path"> Path as generic input that will be analyzed.</param>
        /// <param name="error"> Error message that will be set if the path is not valid.</param>
        private static bool IsPathValid(PathDefinition path, out string error)
        {
            // Types are tested in this order, and any other PathDefinition type, or a null path,
            // falls through to the generic error below.
            if (path is CurvePath curvePath)
            {
                ResultItem validationResult = ValidateCurvePath(curvePath);
                // On success no Message is set on the result, so error then carries the result's
                // default Message.
                error = validationResult.Message;
                return (validationResult.Status == ResultStatus.Completed);
            }
            if (path is PathClickData pathClickData)
            {
                ResultItem validationResult = ValidateClickPoints(pathClickData.ClickPoints);
                error = validationResult.Message;
                return (validationResult.Status == ResultStatus.Completed);
            }
            if (path is ReferencePath referencePath)
            {
                ResultItem validationResult = ValidatePathReferences(referencePath.PathObjectReferences);
                error = validationResult.Message;
                return (validationResult.Status == ResultStatus.Completed);
            }

            error = "Failed to add pillar. Path not valid.";
            return false;
        }

        public static ResultItem BuildTopology(Pillar pillar, BuildTopologyOptions options)
        {
            try
            {
                using (new SuspendDataFlowServiceScope())
                {
                    // Geometry is built and the wire replaced before validation, so an invalid
                    // path still has its wire overwritten before the error is returned.
                    pillar.Path.BuildGeometry(null);
                    SetPillarWire(pillar);
                }

                // An exception from BuildGeometry, SetPillarWire or the checks is caught below
                // rather than reaching the caller.
                if (IsPathValid(pillar.Path, out string error) == false)
                {
                    return new ResultItem() { Message = error, Status = ResultStatus.Error };
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", MethodBase.GetCurrentMethod(), ex);
                return new ResultItem() { Status = ResultStatus.Error, Message = "Error occured when adding pillar: " + ex.Message };
            }

            // The created object comes from GetAncestor<Pillar>() on the pillar, not from the
            // pillar argument itself.
            return new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = pillar.GetAncestor<Pillar>() };
        }

        /// <summary>
        /// Sets the wire to the pillar path.
        /// The wire is created for mesh intersections and for the ref geometry.
        /// </summary>
        /// <param name="pillar"> Pillar that will get the wire.</param>
        public static void SetPillarWire(Pillar pillar)
        {
            // Create a CoEdge to add to the pillar wire.
            RefCoEdge coEdge = CreatePillarEdge(
                pillar: pillar,
                p1: pillar.Path.StartPoint,
                p2: pillar.Path.EndPoint);

            // Add the CoEdge to the pillar wire.
            pillar.Path.Wire.CoEdges.Clear();
            // Clearing first means repeated calls always leave exactly one co-edge on the wire.
            pillar.Path.Wire.CoEdges.AddRange(new List<RefCoEdge> { coEdge });
        }

        private static RefCoEdge CreatePillarEdge(Pillar pillar, Point3D p1, Point3D p2)
        {
            CurvePoint startCurvePoint = new CurvePoint(p1);

            CurvePoint endCurvePoint = new CurvePoint(p2);

            // The two points form a one-segment straight curve, which Segments[0] below relies on.
            Curve curve = Curve.CreateCurveStraightSegments(new List<CurvePoint> { startCurvePoint, endCurvePoint });
            CurveReference curveReference = new CurveReference { Curve = curve, OnBoundary = false };

            // The start vertex sits at point index 0 with parameter T 0.0.
            var deckVertex = new Vertex();
            deckVertex.VertexReferences.Add(new VertexReference { Point = startCurvePoint, 
                CurveReference = curveReference, Index = 0, IndexSegment = 0, T = 0.0 });

            var shellVertex = new Vertex();
            // The end vertex sits at index 1 with T equal to the segment's spline Length; for
            // example, a Length of 3.0 puts the start reference at T 0.0 and this one at T 3.0.
            shellVertex.VertexReferences.Add(new VertexReference
            {
                Point = endCurvePoint,
                CurveReference = curveReference,
                Index = 1,
                IndexSegment = 0,
                T = curve.Segments[0].Spline3D.Length
            });

            // The edge's name is the pillar name followed by "_DummyEdge", so a pillar named P1
            // gets the edge P1_DummyEdge.
            var surfaceEdge = new Edge { Name = pillar.Name + "_DummyEdge" };
            surfaceEdge.Initialize(deckVertex, shellVertex);
            surfaceEdge.CurveReference = curveReference;
            // The edge and the curve reference are linked in both directions: the edge points to
            // the reference, and the reference lists the edge.
            curveReference.Edges.Add(surfaceEdge);

            RefEdge edge = Utilities.CreateDummyRefEdge(surfaceEdge, null);

            // The co-edge uses the first surface edge of the RefEdge. It has no surface face,
            // default UV end points and no reversal.
            var coEdge = new RefCoEdge
            {
                SurfaceEdge = edge.Edges[0],
                SurfaceFace = null,
                Edge = edge,
                StartPoint = new PointUV(),
                EndPoint = new PointUV(),
                Reverse = false
            };

            return coEdge;
        }
    }
}
