/*
 * A co-edge is one face's use of a shared RefEdge: the Reverse flag and the surface edge decide
 * which of the edge's two vertices counts as start and end for that face. Start and End pick the
 * vertex from Reverse alone, or by comparing distances to the surface edge's end points when the
 * edge's first vertex has a surface patch. Point and direction queries follow the same choice,
 * work through SurfaceEdge when it is set, and otherwise fall back to the edge's vertices.
 * Sampling and plane intersection pass these resolved end points on, so results follow the
 * co-edge's direction rather than the surface edge's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.RefGeometry
{
  /// <summary>
  /// RefEdge side connected to a face
  /// </summary>
  [Serializable]
  public class RefCoEdge
  {
    /// <summary>
    /// Wire is in it self the boundary of a Layout Surface (face)
    /// </summary>
    public RefWire Wire { get; set; } // reference to next wire (such as an inner wire)

    public Edge SurfaceEdge { get; set; }
    public Face SurfaceFace { get; set; }
    public RefEdge Edge { get; set; }

    public bool Reverse { get; set; }
    public RefCoEdge Next { get; set; } // neighbor

    public RefCoEdge Prev { get; set; }    // neighbor

    public double SortAngle { get; set; }
    public Vector3DS FaceNormal { get; set; }

    /// <summary>
    /// Get edge points, may not included start and endpoint of the coEdge
    /// </summary>
    /// <returns></returns>
    public List<CurvePoint> GetCurvePoints()
    {
      List<CurvePoint> curvePoints = new List<CurvePoint>();
      // Requires SurfaceEdge to be set. A straight edge needs only its two end points; a curved
      // edge uses the surface edge's mesh point count and allows its curve points to be used when
      // there are many.
      if(SurfaceEdge.IsEdgeStraight())
      {
        GetGeometry(curvePoints, null, null, 2, false);
      }
      else
      {
        //Use segments if many
        GetGeometry(curvePoints, null, null, SurfaceEdge.GetNumberOfMeshPoints(), false, true);
      }      
      return curvePoints;
    }

    /// <summary>
    /// Get edge points, may not included start and endpoint of the coEdge. Max number of points
    /// </summary>
    /// <returns></returns>
    public List<CurvePoint> GetCurvePoints(int maxNumberOfPoints)
    {
      List<CurvePoint> curvePoints = new List<CurvePoint>();
      // The requested maximum only applies to curved edges; straight edges always get 2 points.
      int numberOfPoints = !SurfaceEdge.IsEdgeStraight() ? maxNumberOfPoints : 2;

      GetGeometry(curvePoints, null, null, numberOfPoints, false);
      return curvePoints;
    }

    public Vector3D GetStartDirection()
    {
      if (SurfaceEdge != null)
      {
        // If the co-edge starts at the surface edge's Start, the surface edge's own start
        // direction applies; otherwise the co-edge runs against it, so the end direction is
        // negated to point away from the co-edge start.
        if (GetStartVertex_HaveSurfaceEdges() == SurfaceEdge.Start)
        {
          return SurfaceEdge.GetStartDirection(false);
        }
        else
        {
          return -SurfaceEdge.GetEndDirection(false);
        }
      }
      
      // Without a surface edge, a default-constructed vector is returned.
      return new Vector3D();
    }

    public Vector3D GetEndDirection()
    {
      if (SurfaceEdge != null)
      {
        if (GetEndVertex_HaveSurfaceEdges() == SurfaceEdge.End)
        {
          return SurfaceEdge.GetEndDirection(false);
        }
        else
        {
          return -SurfaceEdge.GetStartDirection(false);
        }
      }

      return new Vector3D();
    }

    public CurvePoint GetStartPoint()
    {
      if (SurfaceEdge != null)
      {
        // Looks up where the matched surface vertex lies on the surface edge's curve; if that
        // gives null, the RefVertex chosen by Start supplies the point.
        CurvePoint surfaceStartPoint = GetStartVertex_HaveSurfaceEdges().GetPointOnCurve(SurfaceEdge.CurveReference);
        if (surfaceStartPoint != null)
        {
          return surfaceStartPoint;
        }
      }

      return this.Start.Vertex.Point;
    }

    public CurvePoint GetEndPoint()
    {
      if (SurfaceEdge != null)
      {
        CurvePoint surfaceEndPoint = GetEndVertex_HaveSurfaceEdges().GetPointOnCurve(SurfaceEdge.CurveReference);

        if (surfaceEndPoint != null)
        {
          return surfaceEndPoint;
        }
      }

      return this.End.Vertex.Point;
    }

    /// <summary>
    /// In a face, the start point can either be mapped to an existing vertex start or end, depending on the orientation
    /// </summary>
    public RefVertex Start
    {
      get
      {
        // A surface patch on the first vertex switches from the plain Reverse rule to the distance
        // test; that test dereferences SurfaceEdge, so it must be set in that case.
        if (Edge.Vertex1.SurfacePatch != null)
        {
          return GetStart_HaveSurfaceEdges();
        }

        if (!this.Reverse)
        {
          return this.Edge.Vertex1;
        }
        return this.Edge.Vertex2;
      }
    }

    public bool IsOnOuterShell()
    {
      bool outershell = false;
      // Returns true as soon as any face of any surface edge behind this RefEdge belongs to a
      // surface of function type OUTERSHELL.
      foreach(Edge e in Edge.Edges)
      {
        foreach(Face surfaceFace in e.Faces)
        {
          if(surfaceFace.Surface.FunctionType == EnumSurfaceFunctionType.OUTERSHELL)
          {
            outershell = true;
            break;
          } 
        }
        if(outershell)
        {
          break;
        }
      }
      return outershell;
    }

    public string LimitSurfaceName
    {
      get 
      {
        string plateName = this.SurfaceFace.Surface.Name;
        // Expects a four-token curve name such as "X_intersection_P1_P2". Splitting on underscores
        // with empty tokens removed gives [X, intersection, P1, P2], and for plate P1 this returns
        // P2. Any other token count, or a plate matching neither name, gives an empty string.
        if (this.Edge.Curve.Name.Contains("_intersection_"))
        {
          string[] names = this.Edge.Curve.Name.Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
          if (names.Length == 4)
          {
            if (names[2] == plateName)
            {
              return names[3];
            }
            else if (names[3] == plateName)
            {
              return names[2];
            }
          }
        }
        return string.Empty;
      }
    }
    private RefVertex GetStart_HaveSurfaceEdges()
    {
      if (!this.Reverse)
      {
        // Compares two pairings by summed squared distances: surface edge Start at Vertex1 and End
        // at Vertex2, or the crossed pairing. Example: Start (0,0,0), End (10,0,0), Vertex1 at
        // (0,0,0) and Vertex2 at (10,0,0) give 0 against 200, so Vertex1 is the start. A tie falls
        // to the else branch.
        if (SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) < SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D))
        {
          return this.Edge.Vertex1;
        }
        else
        {
          return this.Edge.Vertex2;
        }
      }
      else
      {
        // When reversed, the co-edge starts where the surface edge ends. If End lies nearer
        // Vertex1 under the pairing sums, Vertex1 is the start.
        if (SurfaceEdge.End.Point.Point3D.DistanceToSquared(Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(Edge.Vertex2.Vertex.Point.Point3D) < SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D))
        {
          return this.Edge.Vertex1;
        }
        else
        {
          return this.Edge.Vertex2;
        }
      }
    }

    private Vertex GetStartVertex_HaveSurfaceEdges()
    {
      if (!this.Reverse)
      {
        // Uses the same distance test as GetStart_HaveSurfaceEdges, but returns the surface edge's
        // own vertex, which GetStartPoint and GetStartDirection need.
        if (SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) < SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D))
        {
          return SurfaceEdge.Start;
        }
        else
        {
          return SurfaceEdge.End;
        }
      }
      else
      {
        // Reversed and aligned (surface Start at Vertex1) returns SurfaceEdge.End, the surface
        // vertex sitting at Vertex2, which matches the RefVertex chosen at the reversed branch
        // above.
        if (SurfaceEdge.End.Point.Point3D.DistanceToSquared(Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(Edge.Vertex1.Vertex.Point.Point3D) < SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D))
        {
          return SurfaceEdge.End;
        }
        else
        {
          return SurfaceEdge.Start;
        }
      }
    }

    /// <summary>
    /// In a face, the endPoint can either be mapped to an existing vertex start or end, depending on the orientation
    /// </summary>
    public RefVertex End
    {
      get
      {
        if (this.Edge.Vertex1.SurfacePatch != null)
        {
          return GetEnd_HaveSurfaceEdges();
        }

        if (!Reverse)
        {
          return this.Edge.Vertex2;
        }
        return this.Edge.Vertex1;
      }
    }
    private RefVertex GetEnd_HaveSurfaceEdges()
    {
      if (!Reverse)
      {
        // Not reversed: if the surface edge runs from Vertex2 to Vertex1, the end is Vertex1. When
        // it is aligned, the end is Vertex2.
        if (SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) < SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D))
        {
          return this.Edge.Vertex1;
        }
        else
        {
          return Edge.Vertex2;
        }
      }
      else
      {
        // Reversed: an aligned surface edge (Start near Vertex1) makes Vertex1 the end, mirroring
        // the start rule.
        if (SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) < SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D))
        {
          return this.Edge.Vertex1;
        }
        else
        {
          return Edge.Vertex2;
        }
      }
    }

    private Vertex GetEndVertex_HaveSurfaceEdges()
    {
      if (!Reverse)
      {
        // Returns the surface vertex that matches End. Aligned and not reversed gives
        // SurfaceEdge.End; aligned and reversed gives SurfaceEdge.Start.
        if (SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) < SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D))
        {
          return SurfaceEdge.End;
        }
        else
        {
          return SurfaceEdge.Start;
        }
      }
      else
      {
        if (SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) < SurfaceEdge.Start.Point.Point3D.DistanceToSquared(this.Edge.Vertex2.Vertex.Point.Point3D) + SurfaceEdge.End.Point.Point3D.DistanceToSquared(this.Edge.Vertex1.Vertex.Point.Point3D))
        {
          return SurfaceEdge.Start;
        }
        else
        {
          return SurfaceEdge.End;
        }
      }
    }

    /// <summary>
    /// Start point uv for this coEdge, cached for performance usage of uv level set smoothing
    /// </summary>
    public PointUV StartPoint { get; set; }

    /// <summary>
    /// End point uv for this coEdge, cached for performance when using uv level set smoothing
    /// </summary>
    public PointUV EndPoint { get; set; }

    public RefCoEdge() { }
    /// <summary>
    /// Copies geometry references, cached UV points and orientation only. Wire, Next, Prev,
    /// SortAngle and FaceNormal keep their defaults, so a copy is not linked into any loop.
    /// </summary>
    public RefCoEdge(RefCoEdge coEdgeToCopy)
    {
      this.SurfaceEdge = coEdgeToCopy.SurfaceEdge;
      this.SurfaceFace = coEdgeToCopy.SurfaceFace;
      this.Edge = coEdgeToCopy.Edge;
      this.StartPoint = coEdgeToCopy.StartPoint;
      this.EndPoint = coEdgeToCopy.EndPoint;
      this.Reverse = coEdgeToCopy.Reverse;
    }
    public CurvePoint Intersect(PlaneObject limit)
    {
      Curve curve = Edge.Curve;
      int start;
      int end;
      // Finds the segment indices of the co-edge's start and end points on the edge curve, within
      // snap tolerance.
      curve.ICurvePointOnCurve(GetStartPoint(), out _, out _, out start, Tolerance.Snap);
      curve.ICurvePointOnCurve(GetEndPoint(), out _, out _, out end, Tolerance.Snap);
      List<CurveSegment> segments = new List<CurveSegment>();
      // The segment range is always collected in ascending order, whatever the co-edge direction.
      // For example, start 5 and end 2 collect segments 2 through 5.
      if (start < end)
      {
        for (int i = start; i <= end; i++)
        {
          segments.Add(curve.Segments[i]);
        }
      }
      else if (start > end)
      {
        for (int i = end; i <= start; i++)
        {
          segments.Add(curve.Segments[i]);
        }
      }
      else
      {
        // Both ends on the same segment gives a single segment to test.
        segments.Add(curve.Segments[start]);
      }


      return Edge.Curve.IntersectGeneralPlane(segments, EnumIntersectAsign.Eqal, limit, null, false);
    }

    /// <summary>
    /// Get Geometry for </summary>
    /// <param name="curvePoints"></param>
    /// <param name="directionVectors"></param>
    /// <param name="normalVectors"></param>
    /// <param name="count">the number of points to distribute on the coedge</param>
    /// <param name="skipEndPoints">option to skip start and end point of coedge</param>
    /// <param name="useCurvePointsIfMany">This option is only used in surfaceEdge, not RefCoEdge</param>
    public void GetGeometry(List<CurvePoint> curvePoints,
                             List<Vector3D> directionVectors,
                             List<Vector3D> normalVectors,
                             int count,
                             bool skipEndPoints,
                             bool useCurvePointsIfMany = false)
    {
      // Passes the resolved start and end points, so sampled points run in co-edge order; mesh
      // points are always allowed.
      SurfaceEdge.GetGeometry(curvePoints, directionVectors, normalVectors, GetStartPoint(), GetEndPoint(), count, skipEndPoints, allowUseOfMeshPoints: true, useCurvePointsIfMany);
    }

    public override string ToString()
    {
      // Falls back to the default object text when no RefEdge is attached.
      if (this.Edge == null)
        return base.ToString();
      return this.Edge.ToString();
    }
  }
}
