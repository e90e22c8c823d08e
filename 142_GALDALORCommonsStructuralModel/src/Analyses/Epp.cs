/*
 * Groups reference faces and plates into one region with its own Guid identity, and derives
 * geometry from the faces: the bounding box, the total area and an ordered outline. The outline is
 * built in two steps. GetBoundaryEdges keeps the edges used by only one face in Faces, and
 * GetBoundaryPolygonPoints chains those edges through shared vertices into a point list. Among the
 * properties declared here, only CompartmentName is XML-serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public class Epp : ScantlingsObjectBase, IGraphicModelProvider, IReferencable<Guid>
    {
        /// <summary>
        /// The guid is required as the same RefFaces must be able to exist in multiple Epps.
        /// </summary>
        private readonly Guid _guid;

        public Epp()
        {
            _guid = Guid.NewGuid();
            Faces = new List<RefFace>();
            Plates = new List<Model.Plate>();
        }

        public Guid GetReference()
        {
            return _guid;
        }

        [XmlIgnore]
        public List<RefFace> Faces { get; set; }
        [XmlIgnore]
        public List<Model.Plate> Plates { get; set; }
        [XmlIgnore]
        public OBBEBEX.One.Graphics.Model GraphicModel { get; set; }
        [XmlIgnore]
        public List<Point2D> EquivalentRectangle { get; set; } = new List<Point2D>();
        public List<string> CompartmentName { get; set; } = new List<string>();


        public BoundingBox GetBoundingBox()
        {
            return Faces.GetBoundingBox();
        }

        private List<RefEdge> GetBoundaryEdges()
        {
            // Checks every edge against every other face, so the work grows with the square of the
            // edge count. An edge repeated inside a single face still counts as a boundary edge.
            List<RefEdge> boundaryEdges = new List<RefEdge>();
            foreach (var refFace in Faces)
            {
                foreach (var edge in refFace.Boundary.CoEdges.Select(b => b.Edge))
                {
                    //a boundary edge is one that is not shared with any other face.
                    if (!boundaryEdges.Any(b => b.Equals(edge))
                        && !Faces.Any(rf => rf != refFace && rf.Boundary.CoEdges.Any(ce => ce.Edge.Equals(edge))))
                        boundaryEdges.Add(edge);
                }
            }
            return boundaryEdges;

        }
        public List<Point3D> GetBoundaryPolygonPoints()
        {
            var boundaryEdges = GetBoundaryEdges();
            // Returns an empty list when no edge is unshared, or when the first edge starts and
            // ends at the same vertex.
            if (boundaryEdges.Count <= 0 || (boundaryEdges[0].Vertex1.Equals(boundaryEdges[0].Vertex2)))
                return new List<Point3D>();

            List<Point3D> boundaryPoints = new List<Point3D>();
            RefEdge prevEdge = boundaryEdges[0];
            List<RefEdge> usedEdges = new List<RefEdge> { prevEdge };
            // Worked example: edges AB, BC, CD and DA give A, then B, C and D as each shared
            // vertex is reached. The walk stops when the next vertex is A again, so the start
            // point is not repeated.
            boundaryPoints.Add(prevEdge.Vertex1.Point.Point3D);
            RefVertex nextRefVertex = prevEdge.Vertex2;
            RefVertex prevRefVertex;
            // Walks from edge to edge through the shared vertices, starting at the first edge.
            // Degenerate edges and edges already used are skipped.
            do
            {
                prevRefVertex = nextRefVertex;
                // The scan starts at index 1 because edge 0 is the start edge. Only edges
                // reachable through shared vertices are visited, so a second loop of boundary
                // edges that shares no vertex with this one is left out.
                for (int i = 1; i < boundaryEdges.Count; i++)
                {
                    if (usedEdges.Any(u => u.Equals(boundaryEdges[i])) || boundaryEdges[i].Vertex1.Equals(boundaryEdges[i].Vertex2))
                        continue;
                    if (nextRefVertex.Equals(boundaryEdges[i].Vertex1))
                    {
                        boundaryPoints.Add(nextRefVertex.Point.Point3D);
                        nextRefVertex = boundaryEdges[i].Vertex2;
                        prevEdge = boundaryEdges[i];
                        usedEdges.Add(prevEdge);
                        break;
                    }
                    else if (nextRefVertex.Equals(boundaryEdges[i].Vertex2))
                    {
                        boundaryPoints.Add(nextRefVertex.Point.Point3D);
                        nextRefVertex = boundaryEdges[i].Vertex1;
                        prevEdge = boundaryEdges[i];
                        usedEdges.Add(prevEdge);
                        break;
                    }
                }
            }

            //breaks if no further edge was found, or the start point has been reached.
            while (!prevRefVertex.Equals(nextRefVertex) && !nextRefVertex.Equals(boundaryEdges[0].Vertex1));
            return boundaryPoints;


        }

        public double GetArea()
        {
            // Adds the area of every face in every RefFace; a RefFace listed twice is counted
            // twice.
            return Faces.Sum(rf => rf.Faces.Sum(f => f.GetArea()));
        }
    }
}
