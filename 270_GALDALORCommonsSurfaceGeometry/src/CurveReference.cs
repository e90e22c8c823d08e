using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
  /// <summary>A curve reference.</summary>
  public sealed class CurveReference
  {
    /// <summary>The edges.</summary>
    private List<Edge> _edges;

    /// <summary>The vertex references.</summary>
    public List<VertexReference> VertexReferences;

    /// <summary>
    /// Gets or sets the new start of the first edge.
    /// </summary>
    public Point3D? StartOfFirstEdgeOverride { get; set; }

    /// <summary>Gets or sets the new end of the last edge.</summary>
    public Point3D? EndOfLastEdgeOverride { get; set; }

    /// <summary>Gets or sets the curve.</summary>
    public Curve Curve { get; set; }

    /// <summary>Gets the bounding box.</summary>
    public BoundingBox BoundingBox => this.Curve.BoundingBox;

    /// <summary>Gets the name of the curve.</summary>
    public string CurveName => this.Curve != null ? this.Curve.Name : "";

    /// <summary>Gets or sets a value indicating whether the on boundary.</summary>
    public bool OnBoundary { get; set; }

    /// <summary>Gets the edges.</summary>
    public List<Edge> Edges { get => this._edges; private set => this._edges = value; }

    /// <summary>Gets or sets the surface.</summary>
    public Surface Surface { get; set; }

    /// <summary>Gets the normal vectors.</summary>
    public SurfaceNormalsOnCurveReference SurfaceNormalVectors { get; private set; }

    /// <summary>Gets the has normal vectors.</summary>
    public bool HasSurfaceNormalVectors()
    {
      return this.SurfaceNormalVectors != null && this.SurfaceNormalVectors.IsValid();
    }

    /// <summary>Sets a surface normal curve from file.</summary>
    public void SetSurfaceNormalCurveFromFile(SurfaceNormalsOnCurveReference normalCurve)
    {
      this.SurfaceNormalVectors = normalCurve;
    }

    #region Public methods in alphabetical order

    /// <summary>Initializes a new instance of the CurveReference class.</summary>
    public CurveReference()
    {
      this.Edges = new List<Edge>();
      this.VertexReferences = new List<VertexReference>();
    }

    /// <summary>Gets the bounding box.</summary>
    /// <returns>The bounding box.</returns>
    public BoundingBox GetBoundingBox()
    {
      var bb = new BoundingBox();
      bb.Reset();
      if (this.Edges.Count > 0)
      {
        var startPoint = this.Edges[0].GetStartPoint();
        // The end points of the curve are included only where a vertex joins more than one edge,
        // so free ends do not widen the box.
        if (startPoint != null && this.Edges[0].Start.Edges.Count > 1)
          bb.Update(startPoint.X, startPoint.Y, startPoint.Z, startPoint.X, startPoint.Y, startPoint.Z);

        foreach (var e in this.Edges)
        {
          var endPoint = e.GetEndPoint();

          if (endPoint != null && e.End.Edges.Count > 1)
            bb.Update(endPoint.X, endPoint.Y, endPoint.Z, endPoint.X, endPoint.Y, endPoint.Z);
        }
      }
      else
      {
        foreach (var v in this.VertexReferences)
        {
          if (v.Point != null)
            bb.Update(v.Point.X, v.Point.Y, v.Point.Z, v.Point.X, v.Point.Y, v.Point.Z);
        }
      }
      return bb;
    }

    private readonly HashSet<Face> _facesUsedToDefineSurfaceNormalOutside = new HashSet<Face>();
    /// <summary>Gets faces Used To Define Outside Normal.</summary>
    /// <returns>The enumeration of faces used to define outside normal vector.</returns>
    public IEnumerable<Face> GetFacesUsedToDefineOutsideNormal()
    {
      return this._facesUsedToDefineSurfaceNormalOutside;
    }

    /// <summary>Bounding box, get from vertex references.</summary>
    /// <param name="indexFromIncluded">The index from included.</param>
    /// <param name="indexToExcluded">The index to excluded.</param>
    /// <returns>A BoundingBox.</returns>
    private BoundingBox BoundingBoxGetFromVertexReferences(int indexFromIncluded, int indexToExcluded)
    {
      var bb = new BoundingBox();
      bb.Reset();
      for (var i = indexFromIncluded; i < indexToExcluded; i++)
      {
        var pnt = this.VertexReferences[i].Point;
        bb.Update(pnt.X, pnt.Y, pnt.Z, pnt.X, pnt.Y, pnt.Z);
      }

      return bb;
    }

    /// <summary>Query if can set surface normal curve.</summary>
    /// <returns>True if it can set surface normal curve, false if not.</returns>
    public bool CanSetSurfaceNormalCurve()
    {
      if (this.Surface != null)
        return this.Surface.PrepareOptions.ComputeSurfaceNormalCurve?.Invoke(this) ?? false;
      return false;
    }

    /// <summary>Sets a surface normal curve From Edges And Faces.</summary>
    public void SetSurfaceNormalCurveFromEdgesAndFaces()
    {
      this.SurfaceNormalVectors = this.ComputeSurfaceNormalCurveFromEdgesAndFaces();
    }

    /// <summary>Sets a surface normal curve from surface geometry.</summary>
    public void SetSurfaceNormalCurveFromSurfaceGeometry()
    {
      this.SurfaceNormalVectors = this.ComputeSurfaceNormalCurveFromSurfaceGeometry();
    }

    /// <summary>Computes Surface Normal Curve From Edges And Faces.</summary>
    /// <returns>The Surface Normal Vectors.</returns>
    private SurfaceNormalsOnCurveReference ComputeSurfaceNormalCurveFromEdgesAndFaces()
    {
      // The face set is rebuilt on every computation, so faces from an earlier run do not carry
      // over.
      this._facesUsedToDefineSurfaceNormalOutside.Clear();
      if (this.Edges.Count == 0)
        return null;

      var surfaceNormalCurveReference = new SurfaceNormalsOnCurveReference(this);
      var v = this.Edges[0].Start;
      Vector3D normal;
      Face usedFace;
      // Each vertex gets an incoming normal from the edge that ends there and an outgoing normal
      // from the edge that starts there. The first point has only an outgoing normal and the last
      // point only an incoming one.
      normal = v.SurfaceNormal(this.Edges[0], out usedFace, true);
      if (usedFace != null)
        this._facesUsedToDefineSurfaceNormalOutside.Add(usedFace);
      surfaceNormalCurveReference.Add(new SurfaceNormalOnCurvePoint { VertexReference = this.Edges[0].GetStartVertexReference(), SurfaceNormalIn = Vector3D.Null, SurfaceNormalOut = normal });
      for (var i = 0; i < this.Edges.Count; i++)
      {
        var e = this.Edges[i];
        v = e.End;
        normal = v.SurfaceNormal(e, out usedFace, true);
        if (usedFace != null)
          this._facesUsedToDefineSurfaceNormalOutside.Add(usedFace);
        var c = new SurfaceNormalOnCurvePoint { VertexReference = e.GetEndVertexReference(), SurfaceNormalIn = normal };
        if (i < this.Edges.Count - 1)
        {
          normal = v.SurfaceNormal(this.Edges[i + 1], out usedFace, true);
          if (usedFace != null)
            this._facesUsedToDefineSurfaceNormalOutside.Add(usedFace);
          c.SurfaceNormalOut = normal;
        }
        surfaceNormalCurveReference.Add(c);
      }

      SetMissingSurfaceNormals(surfaceNormalCurveReference);

      return surfaceNormalCurveReference;
    }

    /// <summary>Computes the surface normal curve using SurfaceGeometry property.</summary>
    /// <returns>The Surface Normal Vectors.</returns>
    private SurfaceNormalsOnCurveReference ComputeSurfaceNormalCurveFromSurfaceGeometry()
    {
      if (this.Edges.Count == 0)
        return null;

      var surfaceNormalCurveReference = new SurfaceNormalsOnCurveReference(this);

      surfaceNormalCurveReference.Add(new SurfaceNormalOnCurvePoint { VertexReference = this.Edges[0].GetStartVertexReference() });
      surfaceNormalCurveReference.AddRange(this.Edges.Select(e => new SurfaceNormalOnCurvePoint { VertexReference = e.GetEndVertexReference() }));

      // Only the vertex references are filled in here; the surface sets the normals, and gaps are
      // filled afterwards.
      this.Surface.SetSurfaceNormalOnCurve(surfaceNormalCurveReference, null);

      SetMissingSurfaceNormals(surfaceNormalCurveReference);

      return surfaceNormalCurveReference;
    }

    /// <summary>Sets the missing surface normals.</summary>
    /// <param name="curve">The Surface Normal Vectors.</param>
    private static void SetMissingSurfaceNormals(SurfaceNormalsOnCurveReference curve)
    {
      // first normal guess:
      bool setNormalValuesIteratively = false;

      SurfaceNormalOnCurvePoint lastFittingNormal = null;
      // Normals are copied from the nearest neighbour that has one. The forward pass fills gaps
      // after the first known normal; if a gap comes before any known normal, a backward pass
      // fills it from the next known normal. Points with no known normal anywhere stay zero.
      var pointList = curve.ToList();

      for (var i = 0; i < pointList.Count; i++)
      {
        var surfaceNormalOnCurvePoint = pointList[i];
        if (i == 0)
        {
          // A normal counts as set only if its squared length is above the default tolerance; zero
          // or null vectors are treated as missing.
          if (surfaceNormalOnCurvePoint.SurfaceNormalOut.LengthSquared > Tolerance.Default)
            lastFittingNormal = surfaceNormalOnCurvePoint;
          else
            setNormalValuesIteratively = true;
        }
        else
        {
          if (surfaceNormalOnCurvePoint.SurfaceNormalIn.LengthSquared > Tolerance.Default)
          {
            if (surfaceNormalOnCurvePoint.SurfaceNormalOut.LengthSquared > Tolerance.Default)
              lastFittingNormal = surfaceNormalOnCurvePoint;
          }
          else
          {
            if (lastFittingNormal != null)
            {
              // A missing incoming normal takes the previous point's outgoing normal, so the
              // normal carries on unchanged along the curve.
              surfaceNormalOnCurvePoint.SurfaceNormalIn = lastFittingNormal.SurfaceNormalOut;
              lastFittingNormal = surfaceNormalOnCurvePoint;
            }
            else
              setNormalValuesIteratively = true;
          }

          if (i < pointList.Count - 1)
          {
            if (surfaceNormalOnCurvePoint.SurfaceNormalOut.LengthSquared > Tolerance.Default)
              lastFittingNormal = surfaceNormalOnCurvePoint;
            else
            {
              if (lastFittingNormal != null)
                surfaceNormalOnCurvePoint.SurfaceNormalOut = lastFittingNormal.SurfaceNormalIn;
            }
          }
        }
      }

      // set missing surfaceNormals iteratively:
      if (setNormalValuesIteratively)
      {
        lastFittingNormal = null;
        for (var i = pointList.Count - 1; i >= 0; i--)
        {
          var snp = pointList[i];

          if (i == pointList.Count - 1)
          {
            if (snp.SurfaceNormalIn.LengthSquared > Tolerance.Default)
              lastFittingNormal = snp;
          }
          else
          {
            if (snp.SurfaceNormalOut.LengthSquared > Tolerance.Default)
            {
              if (snp.SurfaceNormalIn.LengthSquared > Tolerance.Default)
                lastFittingNormal = snp;
            }
            else
            {
              if (lastFittingNormal != null)
              {
                // In the backward pass a missing outgoing normal takes the incoming normal of the
                // next fitting point.
                snp.SurfaceNormalOut = lastFittingNormal.SurfaceNormalIn;
                lastFittingNormal = snp;
              }
            }

            if (i > 0)
            {
              if (snp.SurfaceNormalIn.LengthSquared > Tolerance.Default)
                lastFittingNormal = snp;
              else
              {
                if (lastFittingNormal != null)
                  snp.SurfaceNormalIn = lastFittingNormal.SurfaceNormalOut;
              }
            }
          }
        }
      }
    }

    /// <summary>Gets the approximate surface normal.</summary>
    /// <param name="e">An Edge to process.</param>
    /// <param name="t">A double to process.</param>
    /// <returns>The approximate surface normal.</returns>
    private Vector3D GetApproximateSurfaceNormal(Edge e, double t)
    {
      // Without valid normal vectors the default vector is returned; callers need to check for a
      // zero length.
      if (!this.HasSurfaceNormalVectors())
        return default;
      return this.SurfaceNormalVectors.GetSurfaceNormal(e, t);
    }

    /// <summary>Gets the approximate surface normal vectors.</summary>
    /// <param name="e">The Edge to process.</param>
    /// <param name="tList">A double list to process.</param>
    /// <returns>The approximate surface normal vectors.</returns>
    private List<Vector3D> GetApproximateSurfaceNormalVectors(Edge e, IReadOnlyCollection<double> tList)
    {
      // Without normal vectors one default vector is returned per t, so the caller still gets as
      // many values as requested.
      if (!this.HasSurfaceNormalVectors())
        return tList.Select(tt => default(Vector3D)).ToList();
      return this.SurfaceNormalVectors.GetSurfaceNormal(e, tList);
    }

    /// <summary>Gets the surface normal.</summary>
    /// <param name="p">A Point3D to process.</param>
    /// <returns>The surface normal.</returns>
    public Vector3D GetSurfaceNormal(Point3D p)
    {
      Edge edge = this.GetEdgeAtPoint(p);
      Face face = edge?.Faces.FirstOrDefault();
      if (face?.Geometry == null)
        return new Vector3D();
      // Only the first face of the edge is used, so on an edge between two faces the normal
      // depends on the order of the faces.
      Vector3D result = face.GetNormalOnEdge(p, edge);
      return result.Normalized();
    }

    /// <summary>Gets the approximate surface normal.</summary>
    /// <param name="p">A Point3D to process.</param>
    /// <returns>The approximate surface normal.</returns>
    public Vector3D GetApproximateSurfaceNormal(Point3D p)
    {
      double t;
      var edge = this.GetEdgeAtPoint(p, out t);

      if (edge != null)
        return this.GetApproximateSurfaceNormal(edge, t);

      return new Vector3D();
    }

    /// <summary>Gets the surface normal.</summary>
    /// <param name="vertex">The vertex to process.</param>
    /// <param name="normalIn">[out] The Normal In vector.</param>
    /// <param name="normalOut">[out] The Normal Out vector.</param>
    public void GetSurfaceNormal(Vertex vertex, out Vector3D normalIn, out Vector3D normalOut)
    {
      if (vertex == null)
      {
        normalIn = Vector3D.Zero;
        normalOut = Vector3D.Zero;
        return;
      }

      // find the edges in and out of the vertex :
      Edge edgeIn;
      Edge edgeOut;
      if (!this.GetEdgeInAndOutOfVertex(vertex, out edgeIn, out edgeOut))
      {
        normalIn = Vector3D.Zero;
        normalOut = Vector3D.Zero;
        return;
      }

      normalIn = vertex.SurfaceNormal(edgeIn);
      // If the vertex is the end of the last edge or the start of the first one, only one edge
      // touches it, so the incoming and outgoing normals are the same.
      if (edgeOut != edgeIn)
        normalOut = vertex.SurfaceNormal(edgeOut);
      else
        normalOut = normalIn;
    }

    /// <summary>Gets the Edge in and Edge out of vertex.</summary>
    /// <param name="vertex">The vertex to process.</param>
    /// <param name="edgeIn">[out] The Edge In vector.</param>
    /// <param name="edgeOut">[out] The Edge Out vector.</param>
    /// <returns>The edge in and edge out of vertex.</returns>
    private bool GetEdgeInAndOutOfVertex(Vertex vertex, out Edge edgeIn, out Edge edgeOut)
    {
      edgeIn = null;
      edgeOut = null;

      for (var i = 0; i < this.Edges.Count; i++)
      {
        var e = this.Edges[i];

        if (!vertex.Edges.Contains(e))
          continue;

        edgeIn = e;
        // An outgoing edge is taken only if the vertex is the end of the first matching edge. A
        // vertex that starts that edge gets the edge itself in both directions.
        if (i < this.Edges.Count - 1 && vertex == e.End)
          edgeOut = this.Edges[i + 1];
        else
          edgeOut = edgeIn;
        return true;
      }

      return false;
    }

    /// <summary>Gets the approximate surface normal.</summary>
    /// <param name="edge">The edge to process.</param>
    /// <param name="p">A Point3D to process.</param>
    /// <returns>The approximate surface normal.</returns>
    public Vector3D GetApproximateSurfaceNormal(Edge edge, Point3D p)
    {
      if (edge == null)
        return new Vector3D();

      var relativeTAtPointOnEdge = GetRelativeTAtPointOnEdge(p, edge);

      return this.GetApproximateSurfaceNormal(edge, relativeTAtPointOnEdge);
    }

    /// <summary>Gets the approximate surface normal in.</summary>
    /// <param name="p">A Point3D to process.</param>
    /// <returns>The approximate surface normal in.</returns>
    public Vector3D GetApproximateSurfaceNormalIn(Point3D p)
    {
      if (!this.HasSurfaceNormalVectors())
        return new Vector3D();

      double t;
      var edge = this.GetEdgeAtPoint(p, out t);

      if (edge == null)
        return new Vector3D();

      var n = this.SurfaceNormalVectors.GetSurfaceNormalIn(edge, t);
      // Interpolation can produce NaN values, which are turned into a zero vector.
      if (!Vector3DHelper.HasNaNComponent(n))
        return n;

      return new Vector3D();
    }

    /// <summary>Gets the approximate surface normal out.</summary>
    /// <param name="p">A Point3D to process.</param>
    /// <returns>The approximate surface normal out.</returns>
    public Vector3D GetApproximateSurfaceNormalOut(Point3D p)
    {
      if (!this.HasSurfaceNormalVectors())
        return new Vector3D();

      double t;
      var edge = this.GetEdgeAtPoint(p, out t);

      if (edge == null)
        return new Vector3D();

      var n = this.SurfaceNormalVectors.GetSurfaceNormalOut(edge, t);
      if (!Vector3DHelper.HasNaNComponent(n))
        return n;

      return new Vector3D();
    }

    /// <summary>Gets the approximate surface normals.</summary>
    /// <param name="normals">The normals vectors.</param>
    /// <param name="edge">The edges to process. If null => all edges.</param>
    /// <param name="pointsCount">The points count.</param>
    /// <param name="reversed">True to reversed.</param>
    public void GetApproximateSurfaceNormals(List<Vector3D> normals, Edge edge, int pointsCount, bool reversed)
    {
      // determine the number of t-values
      var tList = GetTList(pointsCount, reversed);
      normals.AddRange(this.GetApproximateSurfaceNormalVectors(edge, tList));
    }

    /// <summary>Gets the t list.</summary>
    /// <param name="pointsCount">The points count.</param>
    /// <param name="reversed">True to reversed.</param>
    /// <returns>The t list.</returns>
    private static List<double> GetTList(int pointsCount, bool reversed)
    {
      var tList = new List<double>();
      if (reversed)
      {
        // The t values are spread evenly over [0, 1]. For example, 3 points give 0, 0.5, 1, and
        // reversed gives 1, 0.5, 0. With pointsCount 1 the value is 0/0 = NaN.
        for (var i = pointsCount - 1; i >= 0; i--)
        {
          var t = i / (pointsCount - 1.0);
          tList.Add(t);
        }
      }
      else
      {
        for (var i = 0; i < pointsCount; i++)
        {
          var t = i / (pointsCount - 1.0);
          tList.Add(t);
        }
      }

      return tList;
    }

    /// <summary>Gets an arc length at point.</summary>
    /// <param name="cp">The Curve point.</param>
    /// <returns>The arc length at point.</returns>
    public double GetArcLengthAtPoint(CurvePoint cp)
    {
      // An exact object match is tried first; otherwise the first reference within snap distance
      // is used. -1 means no reference was found.
      var vRef = this.VertexReferences.FirstOrDefault(vRef => vRef.Point == cp);
      if (vRef == null)
        vRef = this.VertexReferences.FirstOrDefault(vRef => vRef.Point.DistanceToSquared(cp) < Tolerance.SnapSquared);
      if (vRef == null)
        return -1;

      return this.Curve.GetArcLengthAtPoint(vRef.IndexSegment, vRef.T, 0, 0);
    }

    /// <summary>Searches for the point at intersection curve using fitting name.</summary>
    /// <param name="seamOrCurveName">Name of the seam or point of intersection.</param>
    /// <returns>The curve point at intersection curve or null.</returns>
    public CurvePoint FindPointAtIntersectingCurve(string seamOrCurveName)
    {
      foreach (var v in this.VertexReferences)
      {
        foreach (var vRef in v.Vertex.VertexReferences)
        {
          if (vRef.CurveReference != null)
          {
            // The first reference on a shared vertex that belongs to a curve matching by name or
            // seam name wins. The search order follows this curve's references.
            if (vRef.CurveReference.Curve.Name == seamOrCurveName || vRef.CurveReference.Curve.SeamNames.Contains(seamOrCurveName))
            {
              return vRef.Point;
            }
          }
        }
      }

      return null;
    }

    /// <summary>Deletes the vertex references described by deleteVertexFromSurface.</summary>
    /// <param name="deleteVertexFromSurface">Optional argument for deleting vertex from surface.</param>
    public void DeleteVertexReferences(bool deleteVertexFromSurface = true)
    {
      foreach (var vr in this.VertexReferences)
      {
        var v = vr.Vertex;
        // This method called last in Close method.
        // Note VertexReferences still intact. This can lead to exception when running tolerant vertices later on.
        if (v.TolerantVertex != null)
          v.TolerantVertex.DeleteVertexReferenceNoCurveUpdate(vr, deleteVertexFromSurface);
        else
          v.DeleteVertexReferenceNoCurveUpdate(vr, deleteVertexFromSurface);
      }

      this.VertexReferences.Clear();
    }

    /// <summary>Updates the vertex references described by curvePointsToUpdate.</summary>
    /// <param name="curvePointsToUpdate">The curve points to update.</param>
    public void UpdateVertexReferences(List<CurvePoint> curvePointsToUpdate)
    {
      this.UpdateVertexReferences(curvePointsToUpdate, Tolerance.Snap);
    }

    /// <summary>Updates the vertex references described by curvePointsToUpdate.</summary>
    /// <param name="curvePointsToUpdate">The curve points to update.</param>
    /// <param name="tolerance">The tolerance.</param>
    private void UpdateVertexReferences(List<CurvePoint> curvePointsToUpdate, double tolerance)
    {
      foreach (var cp in curvePointsToUpdate)
      {
        if (cp == null)
          continue;

        // First update whole curve points as have been done, elsewise issues
        var vRef = UpdateVertexReference(cp, tolerance);
        if (vRef == null)
        {
          // One point that fails to resolve stops the whole batch, so later points in the list are
          // not updated.
          return;
        }

        // Since internal loops might have been created (planes intersecting the same acis loop twice)
        // we need to update vertex for intersection curve references
        foreach (var intersectionCurve in cp.IntersectionCurves)
          UpdateVertexReference(intersectionCurve, cp, this.Surface, vRef.Vertex, tolerance);
      }
    }

    /// <summary>Updates the vertex references.</summary>
    /// <param name="tolerance">The tolerance.</param>
    public void UpdateVertexReferences(double? tolerance = null)
    {
      var tol = tolerance ?? Tolerance.Snap;

      List<CurvePoint> curvePointsToUpdate = new List<CurvePoint>();
      foreach (var cp in this.Curve.CurvePoints)
      {
        foreach (var ip in this.Curve.IntersectionReferences)
        {
          // Tolerant points of intersection references that lie within intersect tolerance are
          // copied onto the curve point, so both resolve to the same vertex.
          if (ip != null && cp.DistanceToSquared(ip) < Tolerance.Intersect * Tolerance.Intersect)
          {
            foreach (var tolPnt in ip.TolerantPoints)
            {
              cp.TolerantPoints.AddIfValueNotExisting(tolPnt, Tolerance.Intersect);
            }
          }
        }

        curvePointsToUpdate.Add(cp);
      }

      // Intersection references are updated after all curve points, so vertices created from curve
      // points are found first.
      curvePointsToUpdate.AddRange(this.Curve.IntersectionReferences);
      this.UpdateVertexReferences(curvePointsToUpdate, tol);
    }

    /// <summary>Updates the end points vertex references described by tolerance.</summary>
    /// <param name="tolerance">The tolerance.</param>
    public void UpdateEndPointsVertexReferences(double? tolerance = null)
    {
      var tol = tolerance ?? Tolerance.Snap;

      List<CurvePoint> curvePointsToUpdate = new List<CurvePoint>();
      // add end points
      curvePointsToUpdate.Add(this.Curve.CurvePoints[0]);
      curvePointsToUpdate.Add(this.Curve.CurvePoints.Last());

      this.UpdateVertexReferences(curvePointsToUpdate, tol);
    }

    /// <summary>Updates the vertex references.</summary>
    /// <param name="cp">The cp.</param>
    /// <param name="tolerance">The tolerance.</param>
    /// <param name="insertSorted">True to insert sorted.</param>
    /// <returns>The vertex reference.</returns>
    private VertexReference UpdateVertexReferencesTolerantPoint(CurvePoint cp, double? tolerance = null, bool insertSorted = false)
    {
      var tol = tolerance ?? Tolerance.Snap;

      // First update whole curve points as have been done, elsewise issues
      CurvePoint pntToUpdate = null;
      bool priorityPoint = false;
      foreach (var existingPoint in this.Curve.CurvePoints)
      {
        foreach (var ic in existingPoint.IntersectionCurves)
        {
          // The first pass looks for an existing curve point that was created by the same crossing
          // curve. Such a match has priority and ends the search. Matches that are only close in
          // distance are remembered but can be replaced by later ones.
          if (ic == cp.Curve || cp.Curve == this.Curve)
          {
            if (cp.DistanceToSquared(existingPoint) < tol * tol)
            {
              pntToUpdate = existingPoint;
              priorityPoint = true;
              break;
            }
          }

          foreach (var cpToUpdateTolPoint in cp.TolerantPoints)
          {
            if (cpToUpdateTolPoint.Curve != null)
            {
              if ((cpToUpdateTolPoint.Curve != this.Curve && cpToUpdateTolPoint.Curve != ic) || cpToUpdateTolPoint.DistanceToSquared(existingPoint) >= tol * tol)
                continue;
              pntToUpdate = existingPoint;
              priorityPoint = true;
              break;
            }

            if (cpToUpdateTolPoint.DistanceToSquared(existingPoint) < tol * tol)
              pntToUpdate = existingPoint;
          }

          if (pntToUpdate != null && priorityPoint)
            break;

          if (cp.DistanceToSquared(existingPoint) < tol * tol)
            pntToUpdate = existingPoint;
        }

        if (pntToUpdate != null && priorityPoint)
          break;
      }

      // Intersection references are searched only if no priority curve point was found. A plain
      // distance match from the first pass can still be overwritten here.
      if (pntToUpdate == null || !priorityPoint)
      {
        foreach (var intersectionPoint in this.Curve.IntersectionReferences)
        {
          if (cp.Curve == this.Curve && cp.DistanceToSquared(intersectionPoint) < tol * tol)
          {
            pntToUpdate = intersectionPoint;
            break;
          }

          foreach (var cpToUpdateTolPoint in cp.TolerantPoints)
          {
            if (cpToUpdateTolPoint.Curve != null)
            {
              if (cpToUpdateTolPoint.Curve != this.Curve || cpToUpdateTolPoint.DistanceToSquared(intersectionPoint) >= tol * tol)
                continue;

              pntToUpdate = intersectionPoint;
              priorityPoint = true;
              break;
            }

            if (cpToUpdateTolPoint.DistanceToSquared(intersectionPoint) < tol * tol)
              pntToUpdate = intersectionPoint;
          }

          if (pntToUpdate != null && priorityPoint)
            break;

          if (cp.DistanceToSquared(intersectionPoint) < tol * tol)
            pntToUpdate = intersectionPoint;
        }
      }

      if (pntToUpdate == null)
        return null;

      return this.UpdateVertexReference(pntToUpdate, tol, insertSorted: insertSorted);
    }

    /// <summary>Updates the vertex reference described by curvePoint.</summary>
    /// <param name="curvePoint">The curve point.</param>
    /// <param name="knownVertex">The known vertex.</param>
    /// <param name="insertSorted">True to insert sorted.</param>
    /// <returns>The vertex reference.</returns>
    public VertexReference UpdateVertexReference(CurvePoint curvePoint, Vertex knownVertex = null, bool insertSorted = false)
    {
      return this.UpdateVertexReference(curvePoint, Tolerance.Snap, knownVertex, insertSorted);
    }

    /// <summary>Updates the vertex reference described by curvePoint.</summary>
    /// <param name="curvePoint">The curve point.</param>
    /// <param name="tolerance">The tolerance.</param>
    /// <param name="knownVertex">The known vertex.</param>
    /// <param name="insertSorted">True to insert sorted.</param>
    /// <param name="allowMultipleRefsInTVertex">True to allow, false to disallow the multiple FindExistingVertexReference.</param>
    /// <param name="acceptedCurvePoints">(Optional) The points usedin the last loop generation, to be sent to vertex updating.</param>
    /// <param name="currentFaces">(Optional) The current faces to be sent to vertex updating.</param>
    /// <param name="facesWithCurves">(Optional) The faces with curves sent to vertex updating.</param>
    /// <returns>The vertex reference.</returns>
    public VertexReference UpdateVertexReference(CurvePoint curvePoint, double tolerance, Vertex knownVertex = null, bool insertSorted = false, bool allowMultipleRefsInTVertex = false, List<CurvePoint> acceptedCurvePoints = null, List<Face> currentFaces = null, Dictionary<Face, List<CurveReference>> facesWithCurves = null)
    {
      // A point that still has possible points is treated as invalidated and gets no reference.
      // Callers that iterate over several points may stop at this null.
      if (curvePoint.HasPossiblePoints())
      {
        return null; // Invalidated point
      }
      
      Vertex vertex;
      if (knownVertex != null)
      {
        vertex = knownVertex;
      }
      else
      {
        vertex = this.Surface.Vertices.UpdateVertexes(curvePoint, tolerance, acceptedCurvePoints, currentFaces, facesWithCurves);
      }

      // An existing reference to the same vertex, or to a vertex within the same tolerant group,
      // is reused, so each vertex appears at most once per curve reference.
      var vertexReference = this.FindExistingVertexReference(curvePoint, vertex, allowMultipleRefsInTVertex);
      if (vertexReference != null)
      {
        return vertexReference;
      }

#region is tolerant

      // The tolerant-point search runs only when the caller passed the vertex in. When the vertex
      // came from UpdateVertexes, the tolerant match has already been done there.
      if (knownVertex != null)
      {
        // update tolerant points
        if (this.UpdateVertexReferencesTolerantPoint(curvePoint, tolerance, insertSorted) != null)
        {
          // search again
          vertexReference = this.FindExistingVertexReference(curvePoint, vertex, allowMultipleRefsInTVertex);
          if (vertexReference != null)
          {
            return vertexReference;
          }
        }

        if (vertex.TolerantVertex != null && curvePoint.TolerantPoints.Count > 0)
        {
          // The new reference is attached to a real vertex of the tolerant group that lies on this
          // curve, together with the matching tolerant point, instead of the vertex that was
          // passed in.
          var realVertex =
            vertex.TolerantVertex.GetRealVertices().FirstOrDefault(v => v != vertex && v.Point.Curve == this.Curve);
          if (realVertex != null)
          {
            vertex = realVertex;
            var realPoint = curvePoint.TolerantPoints.FirstOrDefault(p => p.Curve == this.Curve);
            if (realPoint != null)
              curvePoint = realPoint;
          }
        }
      }

#endregion

#region add vertexref

      var result = this.AddNewVertexReference(vertex, curvePoint, insertSorted: insertSorted);

      // for speedup of periodic calls: needed for periodically created edges => directly update current edges:
      this.UpdateExistingEdgesWithVertexReference(vertex, curvePoint, tolerance);

#endregion
      return result;
    }

    /// <summary>Searches for the first existing vertex reference.</summary>
    /// <param name="curvePoint">The curve point.</param>
    /// <param name="vertex">The vertex to process.</param>
    /// <param name="allowMultipleRefsInTVertex">False if multiple refs is allowed in TVertex.</param>
    /// <returns>The found existing vertex reference.</returns>
    private VertexReference FindExistingVertexReference(CurvePoint curvePoint, Vertex vertex, bool allowMultipleRefsInTVertex = false)
    {
      // A vertex with no references cannot already be used by this curve.
      if (vertex.VertexReferences.Count == 0)
        return null;

      // check, wether the vertex has already been used
      foreach (var vr in this.VertexReferences)
      {
        if (vr.Vertex != vertex)
          continue;

        if (curvePoint.AlwaysKeepVertex)
          vr.Point.AlwaysKeepVertex = true;

        // we higher priority for vertices which are on an planar intersection curve or an original loop
        if (curvePoint.Curve == this.Curve && vr.Point.Curve != this.Curve)
        {
          vr.Point = curvePoint;
        }

        return vr;
      }

      foreach (var vr in this.VertexReferences)
      {
        if (vertex.TolerantVertex != null)
        {
          foreach (var real in vertex.TolerantVertex.Vertices)
          {
            if (vr.Vertex != real)
              continue;

            if (curvePoint.AlwaysKeepVertex)
              vr.Point.AlwaysKeepVertex = true;

            // we higher priority for vertices which are on an planar intersection curve or an original loop
            if (curvePoint.Curve == this.Curve)
            {
              if (vr.Point.Curve != this.Curve)
                vr.Point = curvePoint;
              else if (allowMultipleRefsInTVertex && vr.Point != curvePoint)
              {
                // no result since the different curve points should have different entries
                return null;
              }
            }

            return vr;
          }
        }
      }

      return null;
    }

    /// <summary>Updates an existing edges with vertex reference.</summary>
    /// <param name="vertex">The vertex to process.</param>
    /// <param name="curvePoint">The curve point.</param>
    /// <param name="tolerance">The tolerance.</param>
    private void UpdateExistingEdgesWithVertexReference(Vertex vertex, CurvePoint curvePoint, double tolerance)
    {
      foreach (var edge in this.Edges)
      {
        if (edge.Start.VertexReferenceCount == 0 &&
            edge.Start.InternalPoint != null && edge.Start.InternalPoint.SamePos(curvePoint, tolerance))
        {
          // replace the vertex in edges as well
          foreach (var e in edge.Start.Edges.ToList())
          {
            if (e == edge)
              continue;
            if (e.Start == edge.Start)
              e.SetStart(vertex, null);
            if (e.End == edge.Start)
              e.SetEnd(vertex, null);
          }

          edge.SetStart(vertex);
        }

        if (edge.End.VertexReferenceCount == 0 &&
            edge.End.InternalPoint != null && edge.End.InternalPoint.SamePos(curvePoint, tolerance))
        {
          foreach (var e in edge.End.Edges.ToList())
          {
            if (e == edge)
              continue;
            if (e.Start == edge.End)
              e.SetStart(vertex, null);
            if (e.End == edge.End)
              e.SetEnd(vertex, null);
          }

          edge.SetEnd(vertex);
        }
      }
    }

    /// <summary>Adds a new vertex reference.</summary>
    /// <param name="vertex">The vertex to process.</param>
    /// <param name="curvePoint">The curve point.</param>
    /// <param name="insertAsCurvePoint">True to insert as curve point.</param>
    /// <param name="insertSorted">True to insert sorted.</param>
    /// <returns>The new vertex reference.</returns>
    public VertexReference AddNewVertexReference(Vertex vertex, CurvePoint curvePoint, bool insertAsCurvePoint = false, bool insertSorted = false)
    {
      // create the vertexRef above and add it to the vertexReferences
      VertexReference vRef = new VertexReference { CurveReference = this, Vertex = vertex };
      if (insertAsCurvePoint) // creates curvePoint if it does not exist
      {
        // When the point belongs to another curve, a copy is inserted into this curve by its UV
        // value, so the reference refers to a point on this curve.
        if (curvePoint.Curve != this.Curve)
        {
          // duplicate the curve point and let the curve create a new one
          var p = new CurvePoint(curvePoint.Point3D, curvePoint.PointUV);
          this.Curve.InsertCurvePointByUV(p);

          //Use the new inserted CurvePoint instead
          curvePoint = p;
        }
      }

      vRef.SetPoint(curvePoint);
      vRef.Point.AlwaysKeepVertex = curvePoint.AlwaysKeepVertex;

      // still store vertexReferences in vertex
      vRef.Vertex.VertexReferences.Add(vRef);
      if (insertSorted)
        this.InsertVertexReferenceSorted(vRef);
      else
        this.VertexReferences.Add(vRef);

      return vRef;
    }

    /// <summary>Removes the unnecessary vertex references described by addKnucklePoints.</summary>
    /// <param name="addKnucklePoints">True to add knuckle points.</param>
    /// <param name="angleInsertVertex">The angle insert vertex.</param>
    /// <param name="removeVertexFromSurface">True to remove vertex from surface.</param>
    /// <returns>True if it succeeds, false if it fails.</returns>
    public bool RemoveUnnecessaryVertexReferences(bool addKnucklePoints = true, double? angleInsertVertex = null, bool removeVertexFromSurface = true)
    {
      // Corners are computed before any reference is removed, so CheckCorners can add back corner
      // vertices that are missing.
      var corners = this.GetCorners(angleInsertVertex);
      // A surface with only this curve, or a curve that needs a vertex at every segment change,
      // keeps all its references, and only missing corners are added.
      if (this.Surface.CurveReferences.Count == 1 || this.Curve.DoInsertVertexAtEachSegmentChange)
      {
        // Only corners correctly defined curve when having insert knuckle points and curvereference = just seam. 
        // Can be done when all point will be independent vertices and create plane edge on non connected edges....
        return CheckCorners(corners, angleInsertVertex);
      }

      //Remove unused vertex references
      List<VertexReference> vRefsToRemove = new List<VertexReference>();//vertexreferences to be removed
      foreach (var vr in this.VertexReferences)
      {
        //get the references that are not corners, but also vertices with a knuckle
        if (!corners.Contains(vr.Point) &&
            vr.Vertex.GetTolerantVertexReferences().Count == 1 &&
            vr.Vertex.GetVertexReferences()[0] == vr && !vr.Vertex.AlwaysKeepVertexInTopology())
        {
          vRefsToRemove.Add(vr);
        }
      }

      // Removal happens after the scan because changing VertexReferences inside the foreach would
      // throw.
      foreach (var vr in vRefsToRemove)
      {
        if (removeVertexFromSurface)
          this.Surface.Vertices.Remove(vr.Vertex);
        this.VertexReferences.Remove(vr);

        if (vr.Vertex.TolerantVertex != null)
          vr.Vertex.TolerantVertex.DeleteVertexReferenceNoCurveUpdate(vr, removeVertexFromSurface);
        else
          vr.Vertex.DeleteVertexReferenceNoCurveUpdate(vr, removeVertexFromSurface);
      }

      bool cornersExtended = CheckCorners(corners, angleInsertVertex);

      return vRefsToRemove.Count > 0 || cornersExtended;
    }

    /// <summary>Check corners, false if no new corners are found.</summary>
    /// <param name="corners">The corners.</param>
    /// <param name="angleInsertVertex">The angle insert vertex.</param>
    private bool CheckCorners(HashSet<CurvePoint> corners = null, double? angleInsertVertex = null)
    {
      // An open curve with no references returns false without adding corners.
      if (!VertexReferences.Any() && !Curve.IsClosedCurve())
      {
        return false;
      }

      if (corners == null)
        corners = this.GetCorners(angleInsertVertex);
      int count = this.VertexReferences.Count;
      foreach (var corner in corners)
        this.UpdateVertexReference(corner, insertSorted: false);

      // The result is true only if corner updates actually added references; corners that were
      // already present count as nothing new.
      return this.VertexReferences.Count > count;
    }

    /// <summary>Gets the corners described by angleInsertVertex.</summary>
    /// <param name="angleInsertVertex">The angle insert vertex.</param>
    /// <returns>The corners.</returns>
    private HashSet<CurvePoint> GetCorners(double? angleInsertVertex = null)
    {
      HashSet<CurvePoint> ret = new HashSet<CurvePoint>();
      if (!angleInsertVertex.HasValue)
        angleInsertVertex = Tolerance.AngleInsertVertex;
      // With forced segment-change vertices, every segment start plus the final end point is a
      // corner, whatever the angle.
      if (this.Curve.DoInsertVertexAtEachSegmentChange)
      {
        foreach (var seg in this.Curve.Segments)
        {
          // the first and last are not obliged to be an knuckle point.
          ret.Add(seg.StartPoint);
        }

        if (this.Curve.Segments.Count > 0)
          ret.Add(this.Curve.Segments[this.Curve.Segments.Count - 1].EndPoint);
      }
      else
      {
        // Interior joints count as corners only when the angle between the incoming and outgoing
        // directions is larger than the threshold. An open curve gets no end points from this
        // branch.
        if (this.Curve.Segments.Count > 1)
        {
          // never output the last point - just one representative. Could have k corners on an edge loop (e.g. curvereferences/edges connecting same vertices (n, s, e and w for geopanel, center vertex and four others for fill panel = 5 for FillPanel). Chose 4 randomly.
          for (int i = 0; i < this.Curve.Segments.Count - 1; i++)
          {
            CurveSegment seg = this.Curve.Segments[i];
            if (IsPointAtKnuckle(seg.EndPoint, angleInsertVertex.Value))
            {
              ret.Add(seg.EndPoint);
            }
          }
        }

        // the zero point always in, including segment change if closed:
        if (this.Curve.Segments.Count > 0 && this.Curve.IsClosedCurve())
        {
          ret.Add(this.Curve.Segments[0].StartPoint);
          ret.Add(this.Curve.Segments[this.Curve.Segments.Count - 1].EndPoint);
        }
      }

      return ret;
    }

    /// <summary>Query if 'curvePoint' is point at knuckle.</summary>
    /// <param name="curvePoint">The curve point.</param>
    /// <param name="angleInsertVertex">The angle insert vertex.</param>
    /// <returns>True if point at knuckle, false if not.</returns>
    private static bool IsPointAtKnuckle(CurvePoint curvePoint, double angleInsertVertex)
    {
      return Vector3D.AngleBetween(curvePoint.DirectionIn, curvePoint.DirectionOut) > angleInsertVertex;
    }

    /// <summary>Sort the Vertices.</summary>
    /// <param name="forceUpdate">True to force, false to not force the update of T-ordinate.</param>
    public void SortVertexes(bool forceUpdate = true)
    {
      // SortVertices takes the list by ref and stable-sorts it, so this public field may be
      // replaced by a new list instance; code holding an earlier reference to VertexReferences can
      // end up with a list that is no longer sorted.
      CurveReference.SortVertices(this.Curve, ref this.VertexReferences, forceUpdate);
    }

    /// <summary>Insert vertex reference sorted.</summary>
    /// <param name="newRef">The new reference.</param>
    private void InsertVertexReferenceSorted(VertexReference newRef)
    {
      // T, Index and IndexSegment are projected onto the curve only when the reference is not yet
      // sortable, so a reference that already has values keeps them even if its point has moved.
      if (!newRef.CanBeSorted)
        this.Curve.ICurvePointOnCurve(newRef.Point, out newRef.T, out newRef.Index, out newRef.IndexSegment);

      // The list must already be ordered by CompareVertexReference; the insert keeps equal entries
      // in their arrival order, so a vertex reference added later at the same position lands after
      // the earlier ones.
      ListSortHelper.InsertIntoStableSortedList(this.VertexReferences, newRef, VertexReference.CompareVertexReference);
    }

    /// <summary>Gets edges between vertices.</summary>
    /// <param name="v1">The first vertex to process.</param>
    /// <param name="v2">The second vertex to process.</param>
    /// <param name="useBoundingBox">(Optional) True to use, false to not use the bounding box.</param>
    /// <returns>The edges between vertices.</returns>
    public List<Edge> GetEdgesBetweenVertices(Vertex v1, Vertex v2, bool useBoundingBox = true)
    {
      List<Edge> resultEdges;
      // A true result means the forward walk left the bounding box on a closed curve, so the
      // search is repeated in the opposite direction and the forward result is discarded.
      var startedClosed = GetEdgesBetweenVertices(v1, v2, false, out resultEdges, useBoundingBox);
      if (startedClosed)
        GetEdgesBetweenVertices(v1, v2, true, out resultEdges, useBoundingBox);
      return resultEdges;
    }

    /// <summary>Gets edges between vertices.</summary>
    /// <param name="v1">The first vertex to process.</param>
    /// <param name="v2">The second vertex to process.</param>
    /// <param name="goOppositeDirection">True to go opposite direction.</param>
    /// <param name="edges">[out] The edges.</param>
    /// <param name="useBoundingBox">(Optional) True to use, false to not use the bounding box.</param>
    /// <returns>True if it succeeds, false if it fails.</returns>
    private bool GetEdgesBetweenVertices(Vertex v1, Vertex v2, bool goOppositeDirection, out List<Edge> edges, bool useBoundingBox = true)
    {
      edges = new List<Edge>();

      // When the two vertices are equal or tolerant-equal there is no span between them, so an
      // empty list is returned.
      if (v1.IsEqualToTolerant(v2))
      {
        return false;
      }

      var found = false;
      var closedCurve = this.Curve.IsClosedCurve();
      // A copy is reversed so that this.Edges keeps its order for the next call.
      var orderedEdges = this.Edges.ToList();
      if (goOppositeDirection)
        orderedEdges.Reverse(); // reverse a copy of the list so order prevails for next run

      BoundingBox expectedBoundingBox = new BoundingBox();
      if (useBoundingBox)
      {
        expectedBoundingBox.Reset();
        var p1 = v1.GetPointOnCurve(this) ?? v1.Point;
        var p2 = v2.GetPointOnCurve(this) ?? v2.Point;
        expectedBoundingBox.Update(p1.X, p1.Y, p1.Z);
        expectedBoundingBox.Update(p2.X, p2.Y, p2.Z);
      }

      Vertex nextVertex = null;
      int k = 0;
      // Each pass walks the whole edge list once, and k allows Count + 1 passes. This picks up
      // edges that come before the current one in list order, for example when the chain wraps
      // past the seam of a closed curve.
      do
      {
        ++k;
        foreach (var edge in orderedEdges)
        {
          if (edges.Contains(edge))
            continue;

          // When going in the opposite direction, each edge's start and end are swapped so the
          // same chaining logic can follow the reversed list.
          var start = goOppositeDirection ? edge.End : edge.Start; // for going backwards start=end and end=start for edge holding the vertices
          var end = goOppositeDirection ? edge.Start : edge.End;
          if (found)
          {
            if (!start.IsEqualToTolerant(nextVertex))
              continue;

            // Edges that leave the box spanned by the two vertex points, padded by 0.01, are
            // rejected. This stops the walk from going the long way round a closed curve.
            if (useBoundingBox && !expectedBoundingBox.IncludesGentle(edge.GetBoundingBox(), 0.01))
            {
              // On a closed curve a forward walk that leaves the box returns true, and the public
              // overload then retries in the opposite direction. In every other case the result is
              // an empty list.
              if (!goOppositeDirection && closedCurve)
                return true; // We might have started too late
              edges.Clear();
              return false;
            }

            edges.Add(edge);
            nextVertex = end;
          }
          else
          {
            // Either vertex can start the chain, so the order of v1 and v2 in the call does not
            // matter.
            if (start.IsEqualToTolerant(v1) || start.IsEqualToTolerant(v2))
            {
              if (useBoundingBox && !expectedBoundingBox.IncludesGentle(edge.GetBoundingBox(), 0.01))
              {
                if (!goOppositeDirection && closedCurve)
                  return true; // We might have started too late
                edges.Clear();
                return false;
              }

              found = true;
              edges.Add(edge);
              nextVertex = end;
            }
          }

          // The chain ends at the first edge that reaches either vertex. The method returns false
          // here to mean the edges were found and no retry is needed.
          if (found && (end.IsEqualToTolerant(v2) || end.IsEqualToTolerant(v1)))
            return false;
        }
      } while (k <= orderedEdges.Count);

      return false; // Something wrong happened
    }

    /// <summary>Sort the Edges.</summary>
    /// <param name="goOppositeDirection">True to go opposite direction.</param>
    public void SortEdges(bool goOppositeDirection)
    {
      if (_edges.Count <= 0)  return;

      var orderedEdges = this.Edges.ToList();
      this.Edges.Clear();

      foreach (VertexReference vertexReference in this.VertexReferences)
      {
        // Vertices may be grouped under a tolerant vertex, so the group is used for the
        // comparison. Edges that match no reference are dropped from Edges.
        var v = vertexReference.Vertex.TolerantVertex ?? vertexReference.Vertex; // Use tolerant vertex if available since vertices are not guaranteed to belong to any particular surface
        foreach (var edge in orderedEdges)
        {
          var vertex = goOppositeDirection ? edge.End : edge.Start;
          if (vertex != v) continue;
          this.Edges.Add(edge);
          orderedEdges.Remove(edge);
          break;
        }
      }
    }

    /// <summary>Sorts an edges by UV points and resolve edge direction.</summary>
    public void SortEdgesByUVPointsAndResolveEdgeDirection()
    {
      if (_edges.Count <= 0 || this.Curve.CurveUV == null) return;

      var orderedEdges = new List<Edge>();
      var firstEdge = FindFirstEdgeInUV();
      if (firstEdge == null)
      {
        Console.WriteLine("Failed to sort edges in Acis post-processing on " + this.CurveName);
        return;
      }

      orderedEdges.Add(firstEdge);
      var lastEdge = orderedEdges.First();
      for (int i = 1; i < _edges.Count; i++)
      {
        PointUV lastPoint = lastEdge.GetEndPoint().PointUV;
        // The next edge is searched among the edges at the current end vertex, and only edges of
        // this curve reference count. The loop runs Count - 1 times and stops early if nothing
        // connects.
        foreach (Edge edge in lastEdge.End.Edges) // Since original loop not updated (e.g. check SetStartAndEndCurveAndUVFromCurve in Surface.CreateLoopFromCurveReferences:planar loops)
        {
          if (edge.CurveReference != this || edge == lastEdge) continue;
          // Here the snap tolerance is compared against a squared UV distance, whereas
          // FindFirstEdgeInUV uses SnapSquared.
          if (edge.GetStartPoint().PointUV.DistanceBetweenSquared(lastPoint) < Tolerance.Snap)
          {
            orderedEdges.Add(edge);
            lastEdge = edge;
            break;
          }
          else if (edge.GetEndPoint().PointUV.DistanceBetweenSquared(lastPoint) < Tolerance.Snap)
          {
            orderedEdges.Add(edge);
            // An edge that connects at its end is reversed, so all edges run along the curve
            // direction.
            edge.SwapDirection();
            lastEdge = edge;
            break;
          }
        }
      }

      // If some edges could not be chained, the original order is kept, although some edges may
      // already have been reversed.
      if (orderedEdges.Count != _edges.Count)
      {
        Console.WriteLine("Failed to sort edges in Acis post-processing on " + this.CurveName);
        return;
      }

      _edges.Clear();
      _edges.AddRange(orderedEdges);

      // fix names as well
      for (int i = 0; i < _edges.Count; i++)
      {
        _edges[i].Name = this.CurveName + ".Edge" + i;
      }
    }

    /// <summary>Searches for the first edge in UV.</summary>
    /// <returns>The found first edge in UV.</returns>
    private Edge FindFirstEdgeInUV()
    {
      bool isclosedUVLoop = this.Curve.CurveUV.IsClosed();
      foreach (Edge edge in _edges)
      {
        if (edge.GetStartPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV) < Tolerance.SnapSquared)
        {
          return edge;
        }
        else if (!isclosedUVLoop && edge.GetEndPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV) < Tolerance.SnapSquared)
        {
          edge.SwapDirection();
          return edge;
        }
      }

      return FindEdgeNearestFirstPointInUV();
    }
    
    /// <summary>Searches for the first edge nearest first point in uv.</summary>
    /// <returns>The found edge nearest first point in uv.</returns>
    private Edge FindEdgeNearestFirstPointInUV()
    {
      bool isclosedUVLoop = this.Curve.CurveUV.IsClosed();
      double minDistanceSquared = Double.MaxValue;
      Edge nearestEdge = null;

      foreach (Edge edge in _edges)
      {
        double distanceSquared;
        if (!isclosedUVLoop)
        {
          // Take nearest: 
          if (edge.GetStartPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV) <
              edge.GetEndPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV))
          {
            distanceSquared =
              edge.GetStartPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV);
          }
          else
          {
            distanceSquared = edge.GetEndPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV);
            // Edges are reversed while the search is still running, so edges that are not picked
            // also keep their new direction.
            edge.SwapDirection();
          }
        }
        else
        {
          // Since periodic, we optimise for start being the closest point, but we must also check the edge in backwards direction since we are just searching away from the start point of the curve reference
          distanceSquared = edge.GetStartPoint().PointUV.DistanceBetweenSquared(this.Curve.CurvePoints[0].PointUV);
        }

        if (distanceSquared < minDistanceSquared)
        {
          minDistanceSquared = distanceSquared;
          nearestEdge = edge;
        }
      }

      return nearestEdge;
    }

    /// <summary>Sort the Vertices.</summary>
    /// <param name="curve">The curve.</param>
    /// <param name="references">The references.</param>
    /// <param name="forceUpdate">True to force, false to not force the update of T-ordinate.</param>
    /// <param name="segmentIndices">List of segment indices to consider in long queries, e.g. more than 100, 1000 etc.l Ignored if null.</param>
    public static void SortVertices(Curve curve, ref List<VertexReference> references, bool forceUpdate = true, List<int> segmentIndices = null)
    {
      // Any exception during projection or sorting is logged and swallowed, so the caller may get
      // a list that is partly updated and not sorted.
      try
      {
        foreach (var vRef in references)
        {
          // With forceUpdate false, only references that cannot be sorted are projected again; the
          // others keep the T and segment values they already hold.
          if (forceUpdate || !vRef.CanBeSorted)
          {
            if (segmentIndices == null)
              curve.ICurvePointOnCurve(vRef.Point, out vRef.T, out vRef.Index, out vRef.IndexSegment);
            else
            {
              double _;
              curve.ICurvePointOnCurve(vRef.Point, segmentIndices, out vRef.T, out vRef.Index, out vRef.IndexSegment, out _, Tolerance.Snap);
            }
          }
        }

        // puts the LoopReferences in order
        ListSortHelper.StableSortList(ref references, VertexReference.CompareVertexReference);
      }
      catch (Exception ex)
      {
        LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
      }
    }

    /// <summary>Gets vertex reference.</summary>
    /// <param name="index">Zero-based index of the list of vertex references.</param>
    /// <returns>The vertex reference.</returns>
    private VertexReference GetVertexReference(int index)
    {
      // Returns null if the index is past the end; a negative index throws.
      var vRef = VertexReferences.Count <= index ? null : this.VertexReferences[index];
      return vRef;
    }

    /// <summary>Gets vertex reference.</summary>
    /// <returns>Returns null if not found.</returns>
    public VertexReference GetVertexReference(CurvePoint p)
    {
      foreach (var vr in this.VertexReferences)
      {
        Vector3D dist = new Vector3D(p.X - vr.Point.X, p.Y - vr.Point.Y, p.Z - vr.Point.Z);
        // Here the intersect tolerance is compared against a squared distance.
        if (dist.LengthSquared < Tolerance.Intersect)
          return vr;
      }

      return null;
    }

    /// <summary>Creates the edges.</summary>
    public void CreateEdges()
    {
      this.Edges.Clear();

      var closedCurve = this.Curve.IsClosedCurve();

      VertexReference start = null;
      int currIndex = 0;

      // if the CharacterLine is not a closed line, as the SeamLine is for normal plating,
      // we can safely assume that the start vertex reference is the first in the list.
      // for the vanilla version we must start with a *known* start point, i.e. a point for which
      // we know it is the start of a line made up of edges

      // find first point:
      for (int i = 0; i < this.VertexReferences.Count - 1; i++)
      {
        VertexReference vRef = this.VertexReferences[i];
        // When a start override is set, it alone decides the first vertex, and
        // IncludeVertexReference is not checked for this start. If no reference lies within snap
        // distance of the override, no edges are created.
        if (this.StartOfFirstEdgeOverride.HasValue)
        {
          if (vRef.Point.DistanceToSquared(this.StartOfFirstEdgeOverride.Value) < Tolerance.SnapSquared)
          {
            currIndex = i + 1;
            start = vRef;
            break; // start found
          }
        }
        else if (this.IncludeVertexReference(vRef, closedCurve))
        {
          currIndex = i + 1;
          start = vRef;
          break; // start found
        }
      }

      // no valid vertex reference found:
      if (start == null)
        return;

      for (int i = currIndex; i < this.VertexReferences.Count; i++)
      {
        VertexReference vRef = this.GetVertexReference(i);
        if (this.EndOfLastEdgeOverride.HasValue)
        {
          if (vRef.Point.DistanceToSquared(this.EndOfLastEdgeOverride.Value) < Tolerance.SnapSquared)
          {
            // Since the last vertex above happens to be before the first edge (if any) we skip this here
            // as it will also be included by the below (due to EndOfLastEdgeOverride condition being true).
            if (start.Vertex.TolerantVertex != null && start.Vertex.TolerantVertex == vRef.Vertex.TolerantVertex)
            {
              break;
            }

            // use vRef as end point and break
            this.CreateEdge(start.Vertex, vRef.Vertex);
            break; // end point for this curve
          }
        }

        if (this.IncludeVertexReference(vRef, closedCurve))
        {
          // Consecutive references that belong to the same tolerant vertex produce no edge, but
          // start still moves forward. A run of coincident points therefore collapses into a
          // single vertex in the chain.
          if (start.Vertex.TolerantVertex == null ||
            start.Vertex.TolerantVertex != vRef.Vertex.TolerantVertex)
          {
            // if only one point in tolerant split until finished:
            CreateEdge(start.Vertex, vRef.Vertex);
          }

          start = vRef;
        }
      }

      // close closed curves
      if (closedCurve)
      {
        // create last edge, using the first point
        var firstVertexRef = GetVertexReference(0);
        if (IncludeVertexReference(firstVertexRef, true))
        {
          if (start.Vertex.TolerantVertex == null ||
            start.Vertex.TolerantVertex != firstVertexRef.Vertex.TolerantVertex)
          {
            // if only one point in tolerant split until finished:
            CreateEdge(start.Vertex, firstVertexRef.Vertex, true);
          }
        }
      }
    }

    /// <summary>Creates an edge.</summary>
    /// <param name="start">The start vertex.</param>
    /// <param name="end">The end vertex.</param>
    /// <param name="isLastEdgeInLoop">True to is last edge in loop.</param>
    /// <returns>The new edge.</returns>
    public Edge CreateEdge(Vertex start, Vertex end, bool isLastEdgeInLoop = false)
    {
      Edge e = this.Surface.CreateEdge();

      // The name uses the current edge count, so edges are numbered by the order in which they are
      // created.
      e.Name = this.Curve.Name + ".Edge" + this.Edges.Count;
      e.IsLastEdgeInLoop = isLastEdgeInLoop;
      e.Initialize(start, end, this);

      // An edge that fails validation is removed from both the curve and the surface, and null is
      // returned. Callers that ignore the result simply end up with one edge fewer.
      if (!e.Validate())
      {
        this.Surface.RemoveEdgeFromCurveAndSurface(e);
        return null;
      }

      return e;
    }

    /// <summary>Include vertex reference.</summary>
    /// <param name="vRef">The vertex reference.</param>
    /// <param name="closedCurve">True if closed curve.</param>
    /// <returns>True if it succeeds, false if it fails.</returns>
    private bool IncludeVertexReference(VertexReference vRef, bool closedCurve)
    {
      // Don't include vertex reference if it is being replaced by another
      if (vRef.T < 0)
        return false;

      if (vRef.Vertex.AlwaysKeepVertexInTopology())
        return true;

      // A vertex that is shared with another curve reference, directly or through its tolerant
      // vertex, must stay, because edges of different curves meet there.
      foreach (VertexReference vertexReference in vRef.Vertex.GetTolerantVertexReferences())
      {
        if (vertexReference.CurveReference != vRef.CurveReference)
          return true;
      }

      if (closedCurve || this.Curve.DoInsertVertexAtEachSegmentChange)
      {
        if (this.Curve.CurvePoints[0] == vRef.Point)
          return true;
      }

      if (closedCurve || this.Curve.DoInsertVertexAtEachSegmentChange)
      {
        if (this.Curve.CurvePoints.Count > 0 &&
            this.Curve.CurvePoints[this.Curve.CurvePoints.Count - 1] == vRef.Point)
          return true;
      }

      if (this.Curve.CurvePoints.Contains(vRef.Point) && this.Curve.Segments.Count > 1)
      {
        for (var i = 1; i < this.Curve.Segments.Count; ++i)
        {
          // the second condition is that the point is on an knuckle, or that a knuckle should be inserted automatically for each segment change. 
          if (this.Curve.Segments[i].StartPoint == vRef.Point)
          {
            // At an interior segment joint the point is kept if the bend is larger than the insert
            // angle, if every segment change is forced to be a vertex, or if this is the only
            // curve reference on the surface.
            if (Vector3D.AngleBetween(vRef.Point.DirectionIn, vRef.Point.DirectionOut) >
                Tolerance.AngleInsertVertex ||
                this.Curve.DoInsertVertexAtEachSegmentChange
                || (this.Surface.CurveReferences.Count == 1 && this.Surface.CurveReferences[0] == this)) // seam bug
              return true;
          }
        }
      }

      return false;
    }

    #region Update Vertex Reference private methods

    /// <summary>Updates a VertexReference in the w-Curve when tolerant vertex is merged to true vertex.</summary>
    /// <param name="curve">The Curve where UpdateVertexReferences shall be called.</param>
    /// <param name="point">The point corresponding to the vertex reference to be updated.</param>
    /// <param name="surface">Surface to extract CurveReferences from.</param>
    /// <param name="existingVertex">The new vertex from merge.</param>
    /// <param name="tolerance">The tolerance.</param>
    private static void UpdateVertexReference(Curve curve, CurvePoint point, Surface surface, Vertex existingVertex, double tolerance)
    {
      foreach (var otherCurveRef in surface.CurveReferences)
      {
        if (otherCurveRef.Curve == curve)
        {
          otherCurveRef.UpdateVertexReference(point, tolerance, existingVertex);//Vertex in loop or topologies !!!
          break;
        }
      }
    }

    #endregion

    /// <summary>Updates an intersection reference.</summary>
    /// <param name="curve">The w-curve.</param>
    /// <param name="point">The point describing the intersection.</param>
    /// <param name="surface">The surface so far.</param>
    public static void UpdateIntersectionReference(Curve curve, CurvePoint point, Surface surface)
    {
      foreach (var cRef in surface.CurveReferences)
      {
        if (cRef.Curve == curve)
        {
          cRef.Curve.IntersectionReferences.AddIfValueNotExisting(point);
          break;
        }
      }
    }

    public static List<Tuple<CurvePoint, CurvePoint>> UpdateIntersectionReferenceCheckTolerantPoints(Curve curve, CurvePoint point, Surface surface)
    {
      List<Tuple<CurvePoint, CurvePoint>> ret = new List<Tuple<CurvePoint, CurvePoint>>();
      foreach (var cRef in surface.CurveReferences)
      {
        if (cRef.Curve == curve)
        {
          cRef.Curve.IntersectionReferences.AddIfValueNotExistingCheckTolerantPoints(point, out var existingPoint);
          if (existingPoint == null) // double, skip
            break;

          ret.Add(new Tuple<CurvePoint, CurvePoint>(point, existingPoint));
          break;
        }
      }

      return ret;
    }

    public static void UpdateIntersectionReferenceUpdateTolerantPoints(Curve curve, Tuple<CurvePoint,CurvePoint> pointTuple, Surface surface)
    {
      foreach (var cRef in surface.CurveReferences)
      {
        if (cRef.Curve == curve)
        {
          cRef.Curve.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(pointTuple);
          break;
        }
      }
    }

    /// <summary>Updates an intersection reference described by pointTuple.</summary>
    /// <param name="pointTuple">Tuple of points (existingPoint, newPoint).</param>
    public void UpdateIntersectionReferenceUpdateTolerantPoints(Tuple<CurvePoint, CurvePoint> pointTuple)
    {
      Curve.IntersectionReferences.AddIfValueNotExistingUpdateTolerantPoints(pointTuple);
    }

    /// <summary>Gets edge at point.</summary>
    /// <param name="p">A Point3D to process.</param>
    /// <param name="t">A double to process.</param>
    /// <returns>The edge at point.</returns>
    private Edge GetEdgeAtPoint(Point3D p, out double t)
    {
      Edge resultEdge = GetEdgeAtPoint(p);
      if (resultEdge == null)
      {
        t = -1;
        return null;
      }

      t = GetRelativeTAtPointOnEdge(p, resultEdge);
      return resultEdge;
    }

    /// <summary>Gets edge at point.</summary>
    /// <param name="p">A Point3D to process.</param>
    /// <returns>The edge at point.</returns>
    private Edge GetEdgeAtPoint(Point3D p)
    {
      if (this.Edges.Count == 0 || this.VertexReferences.Count == 0)
        return null;

      double t;
      int curveSegmentIndex;
      int indexRef;

      // NB! This function assumes vertex references have been sorted correctly.
      if (!this.Curve.ICurvePointOnCurve(new CurvePoint(p), out t, out indexRef, out curveSegmentIndex))
        return null; // not on curve, or curve is not built

      // Fast track the first point by returning the first Edge
      if (curveSegmentIndex == 0 && Math.Abs(t) < Tolerance.Snap1D)
        return this.Edges[0];

      var start = GetVertexReferenceFromVertex(this.Edges[0].Start);

      foreach (var e in this.Edges)
      {
        var end = GetVertexReferenceFromVertex(e.End);

        // find the correct segmentindex and the corresponding vertex-reference in that interval, for both vertices of the edge
        if (curveSegmentIndex > start.IndexSegment &&
            curveSegmentIndex < end.IndexSegment ||
            curveSegmentIndex > start.IndexSegment &&
            curveSegmentIndex == end.IndexSegment && t <= end.T ||
            curveSegmentIndex == start.IndexSegment &&
            curveSegmentIndex < end.IndexSegment && t >= start.T ||
            curveSegmentIndex == start.IndexSegment && t >= start.T && t <= end.T)
        {
          return e;
        }

        // The end reference of one edge becomes the start of the next, so this walk assumes Edges
        // are chained in curve order.
        start = end;
      }

      return null;
    }

    /// <summary>Gets a relative t at point on edge.</summary>
    /// <remarks>This is replacing the Edge distance ratio on relative distance to next edge point.</remarks>
    /// <param name="point">The point.</param>
    /// <param name="edge">The edge to process.</param>
    /// <returns>A value from 0.0 to 1.0 representing the resulting t of the point on the Edge.</returns>
    private static double GetRelativeTAtPointOnEdge(Point3D point, Edge edge)
    {
      // The result is the straight-line distance from the start divided by the chord length,
      // clamped to [0, 1], not a parameter along the curve. For example, with start (0,0,0), end
      // (10,0,0) and p = (4,3,0), the distance is 5 and t = 0.5.
      var length = (edge.GetEndPoint().Point3D - edge.GetStartPoint().Point3D).Length;
      // For an edge of near-zero length the ratio would divide by almost zero, so 0 is returned
      // and the start is taken as the answer.
      if (length < Tolerance.Progress) // assume start=end
        return 0;
      return Math.Max(Math.Min((point - edge.GetStartPoint().Point3D).Length / length, 1), 0);
    }

    /// <summary>
    /// Return a collection of segments (either 1, 2 or n) with the smallest distance at the specified vertex reference.
    /// </summary>
    /// <param name="v">The vertex to be searched for.</param>
    /// <returns>List containing at least one element with a curve segment and distance.</returns>
    public List<Tuple<CurveSegment, double>> GetSegmentsAtVertex(Vertex v)
    {
      var result = new List<Tuple<CurveSegment, double>>();
      VertexReference vRef = GetVertexReferenceFromVertex(v);
      if (vRef == null || !vRef.CanBeSorted)
        return null; // Indicating vRef not prepared for this

      CurveSegment curveSegment;
      if (this.Curve.Segments.Count == 1)
        curveSegment = this.Curve.Segments[0];
      else
      {
        if (vRef.IndexSegment >= this.Curve.Segments.Count || vRef.IndexSegment < 0)
          return null; // not on curve, or curve is not built

        curveSegment = this.Curve.Segments[vRef.IndexSegment];
      }
      double distance = vRef.T;

      // Check current curveSegment, and search both directions if needed to add > 1 curveSegment
      if (Math.Abs(distance) < Tolerance.Snap1D && vRef.IndexSegment > 0)
      {
        //Check previous curvesegment as the same vertex might be closer.
        CurveSegment prev = this.Curve.Segments[vRef.IndexSegment - 1];
        result.Add(new Tuple<CurveSegment, double>(prev, prev.Spline3D.Length));

        //Check if more than one curvesegment has distance 0
        for (var i = vRef.IndexSegment - 2; i >= 0; i--)
        {
          // Segments of near-zero length before this vertex share its position, so they are added
          // too, in curve order.
          if (Math.Abs(prev.Spline3D.Length) < Tolerance.Snap)
          {
            prev = this.Curve.Segments[i];
            result.Insert(0, new Tuple<CurveSegment, double>(prev, prev.Spline3D.Length));
          }
        }

        result.Add(new Tuple<CurveSegment, double>(curveSegment, 0));

        for (var i = vRef.IndexSegment + 1; i < this.Curve.Segments.Count; i++)
        {
          if (Math.Abs(curveSegment.Spline3D.Length) < Tolerance.Snap)
          {
            curveSegment = this.Curve.Segments[i];
            result.Add(new Tuple<CurveSegment, double>(curveSegment, 0));
          }
        }
      }
      else if (Math.Abs(distance - curveSegment.Spline3D.Length) < Tolerance.Snap1D && vRef.IndexSegment < this.Curve.Segments.Count - 1)
      {
        //Check next curvesegment as the same vertex might be closer.
        CurveSegment next = this.Curve.Segments[vRef.IndexSegment + 1];
        result.Add(new Tuple<CurveSegment, double>(curveSegment, curveSegment.Spline3D.Length));

        //Check if more than one curvesegment has distance 0
        for (var i = vRef.IndexSegment - 1; i >= 0; i--)
        {
          if (Math.Abs(curveSegment.Spline3D.Length) < Tolerance.Snap)
          {
            curveSegment = this.Curve.Segments[i];
            result.Insert(0, new Tuple<CurveSegment, double>(curveSegment, curveSegment.Spline3D.Length));
          }
        }

        result.Add(new Tuple<CurveSegment, double>(next, 0));

        for (var i = vRef.IndexSegment + 2; i < this.Curve.Segments.Count; i++)
        {
          if (Math.Abs(next.Spline3D.Length) < Tolerance.Snap)
          {
            next = this.Curve.Segments[i];
            result.Add(new Tuple<CurveSegment, double>(next, 0));
          }
        }
      }
      else
      {
        result.Add(new Tuple<CurveSegment, double>(curveSegment, distance));
      }

      return result;
    }

    /// <summary>Gets vertex reference from vertex.</summary>
    /// <param name="v">The vertex to process.</param>
    /// <returns>The vertex reference from vertex.</returns>
    private VertexReference GetVertexReferenceFromVertex(Vertex v)
    {
      foreach (var vRef in v.GetVertexReferences())
      {
        if (vRef.CurveReference == this)
          return vRef;
      }

      return null;
    }
    #endregion Public methods in alphabetical order

    /// <summary>Copies the vertices and edges from.</summary>
    /// <param name="cRefOriginal">The curve reference original.</param>
    /// <param name="transInfo">The trans info.</param>
    /// <param name="mapping">Structure describing the mapping.</param>
    /// <param name="checkForDuplicates">True to check for duplicates.</param>
    public void CopyVerticesAndEdgesFrom(CurveReference cRefOriginal, TransformationInfo transInfo, ICopyMappings mapping, bool checkForDuplicates = false)
    {
      foreach (var edge in cRefOriginal.Edges)
      {
        var refVertexStart = edge.Start.TryFindVertexReferenceFromCurveReference(cRefOriginal);
        if (refVertexStart == null)
        {
          LogService.Error(System.Reflection.MethodBase.GetCurrentMethod() + " =>  Failed to copy VertexReference at start of " + edge.Name);
          continue;
        }
        var startVR = CopyAndAddVertexReference(refVertexStart,transInfo, mapping);

        var refVertexEnd = edge.End.TryFindVertexReferenceFromCurveReference(cRefOriginal);
        if (refVertexEnd == null)
        {
          LogService.Error(System.Reflection.MethodBase.GetCurrentMethod() + " =>  Failed to copy VertexReference at end of " + edge.Name);
          continue;
        }
        var endVR = CopyAndAddVertexReference(refVertexEnd, transInfo, mapping);

        Edge copiedEdge = this.Surface.CreateEdge();
        copiedEdge.CopyFrom(edge, startVR.Vertex, endVR.Vertex, this, transInfo);

        IEnumerable<Edge> duplicates;
        // A copy that duplicates an edge already on the surface is removed again, and the original
        // edge is mapped to the existing duplicate.
        if (checkForDuplicates && cRefOriginal.Surface.HasDuplicatedEdges(copiedEdge, null, out duplicates))
        {
          Edge original = duplicates.FirstOrDefault();
          cRefOriginal.Surface.RemoveEdgeFromCurveAndSurface(copiedEdge);
          mapping.AddNewMapping(edge, original);
          continue;
        }

        mapping.AddNewMapping(edge, copiedEdge);
      }
    }

    /// <summary>Creates curve reference copy.</summary>
    /// <param name="newSurface">The new surface.</param>
    /// <param name="transInfo">The trans info.</param>
    /// <returns>The new copy.</returns>
    internal CurveReference CreateCopy(Surface newSurface, TransformationInfo transInfo)
    {
      Curve newCurve = this.Curve.CreateCopy(transInfo);
      CurveReference newCurveRef = newSurface.AddCurve(newCurve);

      // The faces are copied as references and are not mapped to the new surface.
      foreach (var face in this._facesUsedToDefineSurfaceNormalOutside)
       newCurveRef._facesUsedToDefineSurfaceNormalOutside.Add(face);

      newCurveRef.OnBoundary = this.OnBoundary;

      // The override points go through the same transform as the curve; without a transform they
      // are copied unchanged.
      if (this.StartOfFirstEdgeOverride.HasValue && transInfo != null)
      {
        newCurveRef.StartOfFirstEdgeOverride = transInfo.TransformPoint(this.StartOfFirstEdgeOverride.Value);
      }
      else if (this.StartOfFirstEdgeOverride.HasValue)
      {
        newCurveRef.StartOfFirstEdgeOverride = this.StartOfFirstEdgeOverride;
      }

      if (this.EndOfLastEdgeOverride.HasValue && transInfo != null)
      {
        newCurveRef.EndOfLastEdgeOverride = transInfo.TransformPoint(this.EndOfLastEdgeOverride.Value);
      }
      else if (this.EndOfLastEdgeOverride.HasValue)
      {
        newCurveRef.EndOfLastEdgeOverride = this.EndOfLastEdgeOverride;
      }

      return newCurveRef;
    }

    /// <summary>Copies the vertex reference described by originalRef.</summary>
    /// <param name="originalRef">The original vertex reference.</param>
    /// <param name="transInfo">The trans info.</param>
    /// <param name="mapping">Structure describing the mapping.</param>
    /// <returns>A VertexReference.</returns>
    private VertexReference CopyAndAddVertexReference(VertexReference originalRef, TransformationInfo transInfo, ICopyMappings mapping)
    {
      CurvePoint originalPointTransformed = new CurvePoint(originalRef.Point, transInfo);
      CurvePoint originalVertexPointTransformed = new CurvePoint(originalRef.Vertex.Point, transInfo);

      // The curve is set only while the vertex is being updated and is cleared afterwards.
      originalPointTransformed.Curve = this.Curve;
      Vertex existingVertex = this.Surface.Vertices.UpdateVertexes(originalVertexPointTransformed);
      originalPointTransformed.Curve = null;
      // If the transformed vertex is already referenced by this curve, that reference is reused.
      // Edges that share a vertex then share its reference as well.
      VertexReference existingRef = this.VertexReferences.FirstOrDefault(vr => vr.Vertex == existingVertex);
      if (existingRef != null)
        return existingRef;

      VertexReference newVertexRef = new VertexReference
      {
        CurveReference = this,
        Index = originalRef.Index,
        IndexSegment = originalRef.IndexSegment,
        T = originalRef.T,
        Vertex =  existingVertex
      };

      mapping.AddNewMapping(originalRef.Vertex, existingVertex);

      // We've got a potentially new point. Try to locate an existing CurveReference point first
      // this this used to have similar check on intersectionreferences wheras the code in position relied on r-value instead of l-value beeing the point at w-curve.
      var existingCurvePoint =
        this.Curve.CurvePoints.FirstOrDefault(cp =>
          (cp.Point3D - originalPointTransformed.Point3D).LengthSquared < Tolerance.SnapSquared) ??
        this.Curve.IntersectionReferences.FirstOrDefault(cp =>
          (cp.Point3D - originalPointTransformed.Point3D).LengthSquared < Tolerance.SnapSquared);

      if (existingCurvePoint != null)
        newVertexRef.SetPoint(existingCurvePoint);
      else
        newVertexRef.SetPoint(originalPointTransformed); // Directly copy the point

      existingVertex.VertexReferences.Add(newVertexRef);
      this.VertexReferences.Add(newVertexRef);

      return newVertexRef;
    }

    /// <summary>Copies the surface normal curve from described by cRefOriginal.</summary>
    /// <param name="cRefOriginal">The curve reference original.</param>
    /// <param name="transInfo">The trans info.</param>
    /// <param name="mapping">Structure describing the mapping.</param>
    internal void CopySurfaceNormalCurveFrom(CurveReference cRefOriginal, TransformationInfo transInfo, ICopyMappings mapping)
    {
      SurfaceNormalVectors = cRefOriginal?.SurfaceNormalVectors?.CreateCopy(this, transInfo, mapping);
    }

    /// <summary>Query if this object is intersection plane point between vertices.</summary>
    /// <param name="point">The point.</param>
    /// <param name="intersectionPlane">The intersection plane.</param>
    /// <param name="v1">The first vertex to process.</param>
    /// <param name="v2">The second vertex to process.</param>
    /// <returns>True if intersection plane point between vertices, false if not.</returns>
    public bool IsIntersectionPlanePointBetweenVertices(CurvePoint point, PlaneObject intersectionPlane, Vertex v1, Vertex v2)
    {
      if (point == null)
        return false;

      CurvePoint p1 = v1.GetPointOnCurve(this) ?? v1.Point;
      CurvePoint p2 = v2.GetPointOnCurve(this) ?? v2.Point;

      if ((p1.Point3D - point.Point3D).LengthSquared < Tolerance.SnapSquared)
        return true;
      if ((p2.Point3D - point.Point3D).LengthSquared < Tolerance.SnapSquared)
        return true;

      int indexRef1 = -1;
      int indexRef2 = -1;
      for (int i = 0; i < this.VertexReferences.Count; i++)
      {
        if ((p1.Point3D - this.VertexReferences[i].Vertex.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
          indexRef1 = i;
        if ((p2.Point3D - this.VertexReferences[i].Vertex.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
          indexRef2 = i;
      }

      // The same index, or -1 when either vertex is not found, means there is no span between the
      // vertices.
      if (indexRef1 == indexRef2 || indexRef1 < 0 || indexRef2 < 0) return false;

      if (indexRef2 < indexRef1)
      {
        int temp = indexRef1;
        indexRef1 = indexRef2;
        indexRef2 = temp;
      }

      // The end index is exclusive, so adding 1 includes the second vertex's point.
      BoundingBox vertexRefbb = BoundingBoxGetFromVertexReferences(indexRef1, indexRef2 + 1);
      if (!vertexRefbb.Includes(point.Point3D, 1)) return false;

      //Check if planePoint between first and last point in smallest cointigous piece of curveref:
      for (int i = indexRef1; i < indexRef2; i++)
      {

        if (i != indexRef1 && i != indexRef2 &&
          (this.VertexReferences[i].Point.Point3D - point.Point3D).LengthSquared < Tolerance.SnapSquared)
        {
          return true;
        }

        double distFirst = intersectionPlane.DistanceSquaredFromPlaneSigned(this.VertexReferences[i].Point.Point3D);
        double distSecond =
          intersectionPlane.DistanceSquaredFromPlaneSigned(this.VertexReferences[i + 1].Point.Point3D);

        // Signed distances of opposite sign mean the plane passes between the two neighbouring
        // points; a point exactly on the plane gives zero and does not count.
        if (distFirst * distSecond < 0)
        {
          // planePoint is betwen the points assume linear path betwen them (as planePoint is on plane)
          return true;
        }
      }

      return false;
    }

    /// <summary>Add all vertex references to curvepoints using presorted VertexReferences.</summary>
    public void AddAllVertexReferencesToCurvePointsUsingPresortedReferences()
    {
      // Since this curve needs its intersection references to be correct we may
      //   need to add vertex references too that might be kept in other vertex references.
      CurvePoint firstPoint = null, lastPoint = null;
      // On a closed curve the first and last points are kept in place, so the seam stays where it
      // was, and the references are placed between them in their current sorted order.
      if (this.Curve.IsClosedCurve())
      {
        firstPoint = this.Curve.CurvePoints.FirstOrDefault();
        lastPoint = this.Curve.CurvePoints.LastOrDefault();
      }

      this.Curve.CurvePoints.Clear();
      if (firstPoint != null)
        this.Curve.AddCurvePoint(firstPoint);

      foreach (var vr in this.VertexReferences)
      {
        if (vr.Point.Curve != this.Curve)
        {
          var p2d = vr.Point.PointUV;
          if (p2d != null)
          {
            // Points that come from other curves get their own copy of the UV value, so changes
            // made here do not affect the other curve.
            PointUV p = new PointUV(p2d.U, p2d.V);
            vr.Point.PointUV = p;
          }
        }

        if (vr.Point != firstPoint && vr.Point != lastPoint)
          this.Curve.AddCurvePoint(vr.Point);
      }

      if (lastPoint != null)
        this.Curve.AddCurvePoint(lastPoint);
    }

    /// <summary>Returns a string that represents the current object.</summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
      return this.Curve?.Name ?? base.ToString();
    }
  }
}
